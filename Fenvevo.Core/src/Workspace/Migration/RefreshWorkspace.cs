using System;
using System.Collections;
using log4net;

namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// Refreshes and clears out the data of workspace features.
    /// </summary>
    public class RefreshWorkspace
    {
        /// <summary>
        /// Results of StartRefresh.
        /// </summary>
        public const int REFRESH_SUCCESS = 1;
        public const int REFRESH_INCOMPLETE = -1;
        public const int REFRESH_FAILED = -2;

        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        private static readonly RefreshWorkspace instance = new RefreshWorkspace();

        public static RefreshWorkspace Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Calls Refresh of each installed feature named in the list.
        /// </summary>
        /// <returns>REFRESH_SUCCESS when every feature refreshed, REFRESH_INCOMPLETE when one
        /// reported an error, REFRESH_FAILED when one threw.</returns>
        public int StartRefresh(ArrayList features)
        {
            int result = REFRESH_SUCCESS;
            foreach (IWorkspaceFeature feature in WSLoadUnload.Instance.GetFeatures(features))
            {
                try
                {
                    if (feature.Refresh() != 0)
                    {
                        logger.Debug("RefreshWorkspace.StartRefresh(): " + feature.Name + " not refreshed");
                        result = REFRESH_INCOMPLETE;
                    }
                }
                catch (Exception e)
                {
                    logger.Error("RefreshWorkspace.StartRefresh(): " + feature.Name, e);
                    return REFRESH_FAILED;
                }
            }
            return result;
        }

        /// <summary>
        /// Calls ClearOut of each feature named in the list that the add-in tree still provides.
        /// </summary>
        /// <returns>0 when every clear-out succeeded, otherwise the last error.</returns>
        public int StartClearOut(ArrayList features)
        {
            int result = 0;
            foreach (IWorkspaceFeature feature in WSLoadUnload.Instance.GetFeatures(features))
            {
                try
                {
                    int featureResult = feature.ClearOut();
                    if (featureResult != 0)
                    {
                        result = featureResult;
                    }
                }
                catch (Exception e)
                {
                    logger.Error("RefreshWorkspace.StartClearOut(): " + feature.Name, e);
                    result = -1;
                }
            }
            return result;
        }
    }
}
