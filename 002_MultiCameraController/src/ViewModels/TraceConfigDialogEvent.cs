/*
 * An empty class used as an event type for the trace configuration dialog.
 */
namespace MultiCameraController.ViewModels
{
    public class TraceConfigDialogEvent
    {
    }
}
