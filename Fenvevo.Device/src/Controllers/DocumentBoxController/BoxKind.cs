namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Kind of document box. Each meaning is declared once; the other names the callers use are
    /// aliases of the same value.
    /// </summary>
    public enum BoxKind
    {
        /// <summary>A fax box of the device.</summary>
        Local,
        FAX = Local,
        FAX_RECEIVE = Local,

        /// <summary>The confirmation (memory RX) box.</summary>
        FaxRx,
        FAX_TRANSMIT = FaxRx
    }
}
