namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Result of the document box operations. Each meaning is declared once; the other names the
    /// callers use are aliases of the same value.
    /// </summary>
    public enum RESULT_CODE_TYPE
    {
        OK,
        SUCCESSED = OK,
        SUCCEED = OK,

        NETWORK_ERROR,
        COMMUNICATIONERROR = NETWORK_ERROR
    }
}
