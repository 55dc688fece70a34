namespace Base
{
    // в функции void CPultManagement.SetEnabled(bool bEnabled) и в функции  void ChangeEnableButton(bool bEnabled) необходимо добавлять новые элементы на форме
    public enum TypeActionForControl          // для CPultManagement.SetEnaled() в сушке CPultManagement добавить контрол
    {
        eAdd = 0,
        eEnabled = 1,
        eVisible = 2,
        eClear = 3,
        eIndexShowStringComboBox = 4,
        eClosePort = 5,
    }
}
