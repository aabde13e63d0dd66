namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// Whether a box asks for its password.
    /// </summary>
    public enum PasswordRequired
    {
        REQUIRED,
        NOT_REQUIRED
    }
}
