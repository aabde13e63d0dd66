namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// Gives the one database controller of the program.
    /// </summary>
    public static class DbControllerFactory
    {
        private static readonly IDbController controller = new DbController();

        public static IDbController GetDbController()
        {
            return controller;
        }
    }
}
