namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// Who may use a box: every user (PUBLIC) or its owner (PRIVATE).
    /// </summary>
    public enum BoxSecurity
    {
        PUBLIC,
        PRIVATE
    }
}
