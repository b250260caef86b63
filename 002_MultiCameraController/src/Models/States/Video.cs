using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace MultiCameraController.Models.States;

/// <summary>
/// One camera's latest frame and how fetching it went.
/// </summary>
public class Video
{
    private BitmapImage? _image;

    public string MacAddress { get; set; } = string.Empty;

    public FetchState State { get; set; }

    /// <summary>
    /// The frame as the camera sent it (an encoded image); empty when none came.
    /// </summary>
    public byte[] Frame { get; set; } = Array.Empty<byte>();

    /// <summary>
    /// The frame as an image, decoded when first read (on the thread that shows it), so the
    /// middleware and the reducer handle bytes only.
    /// </summary>
    public BitmapImage? Image => _image ??= Decode(Frame);

    private static BitmapImage? Decode(byte[] frame)
    {
        if (frame.Length == 0)
        {
            return null;
        }

        var image = new BitmapImage();
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = new MemoryStream(frame);
        image.EndInit();
        image.Freeze();
        return image;
    }
}
