using Prism.Mvvm;

namespace MultiCameraController.ViewModels;

/// <summary>
/// One custom picture preset of the list: its number, name and protect flag. The list updates its
/// rows in place, so a change of name or protect flag is notified.
/// </summary>
public class ObservableCustomPicture : BindableBase
{
    private string _name;

    private bool _isProtect;

    public ObservableCustomPicture(int number, string name, bool isProtect)
    {
        Number = number;
        _name = name;
        _isProtect = isProtect;
    }

    public int Number { get; }

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    public bool IsProtect
    {
        get => _isProtect;
        set => SetProperty(ref _isProtect, value);
    }
}
