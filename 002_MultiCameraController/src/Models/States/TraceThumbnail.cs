using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace MultiCameraController.Models.States;

/// <summary>
/// The thumbnail of a trace as an image. Kept out of Trace so that only callers of Thumbnail load
/// WPF.
/// </summary>
public static class TraceThumbnail
{
    extension(Trace trace)
    {
        /// <summary>
        /// A new image of the trace's thumbnail, or null when the camera has none for it.
        /// </summary>
        public BitmapImage? Thumbnail
        {
            get
            {
                if (trace.ThumbnailData == null)
                {
                    return null;
                }

                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(Convert.FromBase64String(trace.ThumbnailData));
                image.EndInit();
                return image;
            }
        }
    }
}
