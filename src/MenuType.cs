// What a pop-up is about; PopUpManager raises OnConfirmationClicked with it as an int.
public enum MenuType {
    Vehicle,
    Levels,
    Customization,
    Quit
}
