using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.Core;
using log4net;
using Configuration = Fenvevo.Core.Services.Configuration.Configuration;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Tells the installed workspace features that a workspace was loaded or unloaded.
    /// </summary>
    public class WSLoadUnload
    {
        internal const string FEATURES_PATH = "/Fenvevo/Workspace/Features";

        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        private static readonly WSLoadUnload instance = new WSLoadUnload();

        private List<IWorkspaceFeature> features;

        private bool loaded = false;

        public static WSLoadUnload Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Calls Loaded of each feature named in Configuration.FeaturesInstalled.
        /// </summary>
        public void WSLoaded()
        {
            foreach (IWorkspaceFeature feature in GetFeatures(Configuration.FeaturesInstalled))
            {
                logger.Debug("WSLoadUnload.WSLoaded(): " + feature.Name);
                try
                {
                    feature.Loaded();
                }
                catch (Exception e)
                {
                    logger.Error("WSLoadUnload.WSLoaded(): " + feature.Name, e);
                }
            }
            loaded = true;
        }

        /// <summary>
        /// Calls Unloaded of each installed feature, when WSLoaded ran before.
        /// </summary>
        public void WSUnload()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;

            foreach (IWorkspaceFeature feature in GetFeatures(Configuration.FeaturesInstalled))
            {
                logger.Debug("WSLoadUnload.WSUnload(): " + feature.Name);
                try
                {
                    feature.Unloaded();
                }
                catch (Exception e)
                {
                    logger.Error("WSLoadUnload.WSUnload(): " + feature.Name, e);
                }
            }
        }

        /// <summary>
        /// The workspace features of the add-in tree whose names are in the given list, built once.
        /// </summary>
        internal List<IWorkspaceFeature> GetFeatures(ArrayList names)
        {
            if (features == null)
            {
                features = AddInTree.BuildItems<IWorkspaceFeature>(FEATURES_PATH, null, false);
            }

            List<IWorkspaceFeature> named = new List<IWorkspaceFeature>();
            foreach (IWorkspaceFeature feature in features)
            {
                if (names != null && names.Contains(feature.Name))
                {
                    named.Add(feature);
                }
            }
            return named;
        }
    }
}
