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

        /// <summary>
        /// The features of the loaded workspace: built by WSLoaded, kept until WSUnload.
        /// </summary>
        private List<IWorkspaceFeature> features;

        public static WSLoadUnload Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Calls Loaded of each feature named in Configuration.FeaturesInstalled.
        /// </summary>
        public void WSLoaded()
        {
            features = AddInTree.BuildItems<IWorkspaceFeature>(FEATURES_PATH, null, false);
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
        }

        /// <summary>
        /// Calls Unloaded of each installed feature, when WSLoaded ran before.
        /// </summary>
        public void WSUnload()
        {
            if (features == null)
            {
                return;
            }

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
            features = null;
        }

        /// <summary>
        /// The workspace features whose names are in the given list: those of the loaded workspace,
        /// or, before WSLoaded, new ones from the add-in tree.
        /// </summary>
        internal List<IWorkspaceFeature> GetFeatures(ArrayList names)
        {
            List<IWorkspaceFeature> all = features ?? AddInTree.BuildItems<IWorkspaceFeature>(FEATURES_PATH, null, false);
            List<IWorkspaceFeature> named = new List<IWorkspaceFeature>();
            foreach (IWorkspaceFeature feature in all)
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
