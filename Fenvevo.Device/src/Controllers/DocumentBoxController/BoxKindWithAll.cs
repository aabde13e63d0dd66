namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Box kind of a box list request.
    /// </summary>
    public enum BoxKindWithAll
    {
        /// <summary>The fax boxes of the device.</summary>
        Local
    }
}
