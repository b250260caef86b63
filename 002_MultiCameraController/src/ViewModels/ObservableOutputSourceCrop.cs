/*
 * Bindable pair of an output source crop value and the text shown for it.
 */
#nullable enable

using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels;

public class ObservableOutputSourceCrop : Prism.Mvvm.BindableBase
{
	public OutputSourceCrop Value { get; set; }

	public string DisplayString { get; set; }

	public ObservableOutputSourceCrop()
	{
	}
}
