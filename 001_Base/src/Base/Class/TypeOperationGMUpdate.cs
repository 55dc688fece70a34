namespace Base
{
    public enum TypeOperationGMUpdate
    {
        eGetInfo = 0,
        eClearCrc = 1,
        eResetDevice = 2,
    }
}
