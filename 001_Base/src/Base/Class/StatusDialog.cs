/*
 * Seven dialog commands numbered 0 to 6: open, close, show a button or dialog, hide the progress
 * or button, and set text.
 */
namespace Base
{
    public enum StatusDialog
    {
        eOpen = 0,
        eClose = 1,
        eShowButton = 2,
        eShowDialog = 3,
        eVisibleProgress_NOT = 4,
        eVisibleButton_NOT = 5,
        eSetText = 6,
    }
}
