/*
 * Forwards each status text to the static Splash.SetStatus.
 */
using Fenvevo.Core.Services.Splash;
using Fenvevo.Core.Extension;

namespace Fenvevo.Core.Services.Splash
{
    public class SplashUpdator : ISplashUpdator
    {
        #region ISplashUpdator Members

        public void UpdateStatus(string newStatus)
        {
            Splash.SetStatus(newStatus);
        }

        #endregion
    }
}
