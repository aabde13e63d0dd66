using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using log4net;

namespace Fenvevo.Core.Extension
{
    /// <summary>
    /// Loads the add-in files and drives the activators they register: Initialize (then the
    /// workspace is opened), Start, and at exit Stop (then the workspace is closed).
    /// </summary>
    public static class ExtensionHandler
    {
        public const string ACTIVATORS_PATH = "/Fenvevo/Activators";

        private static ILog logger = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// The activators of all add-ins, in add-in file-name order and file order within a file.
        /// </summary>
        private static List<IActivator> activators = new List<IActivator>();

        /// <summary>
        /// Add-in names of the activators, for the splash status.
        /// </summary>
        private static List<string> activatorAddIns = new List<string>();

        /// <summary>
        /// Reads every .addin file of the add-ins folder into the add-in tree (in file-name order)
        /// and puts the names of the workspace features the add-ins provide into
        /// Configuration.FeaturesInstalled.
        /// </summary>
        public static void Initialize(CoreStartup coreStartup, string startupPath, bool oem)
        {
            string addinsDirectory = Configuration.AddinsDirectory;
            logger.Debug("ExtensionHandler.Initialize() add-ins folder: " + addinsDirectory);
            if (Directory.Exists(addinsDirectory))
            {
                string[] files = Directory.GetFiles(addinsDirectory, "*.addin");
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    try
                    {
                        AddIn addIn = AddInTree.Load(file);
                        logger.Debug("ExtensionHandler.Initialize() loaded add-in " + addIn.Name + " from " + file);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("ExtensionHandler.Initialize() cannot load add-in " + file, ex);
                    }
                }
            }

            ArrayList features = new ArrayList();
            foreach (IWorkspaceFeature feature in AddInTree.BuildItems<IWorkspaceFeature>(WSLoadUnload.FEATURES_PATH, null, false))
            {
                if (feature != null && !features.Contains(feature.Name))
                {
                    features.Add(feature.Name);
                }
            }
            Configuration.FeaturesInstalled = features;
            logger.Debug("ExtensionHandler.Initialize() features installed: " + string.Join(",", (string[])features.ToArray(typeof(string))));
        }

        /// <summary>
        /// Calls Initialize of every activator, then initialises the workspace manager and opens
        /// the workspace, so that the devices are known before any add-in starts.
        /// </summary>
        public static void InitializeAddins(Dictionary<string, string[]> args)
        {
            activators = new List<IActivator>();
            activatorAddIns = new List<string>();
            foreach (Codon codon in AddInTree.GetCodons(ACTIVATORS_PATH))
            {
                if (codon.GetFailedAction(null) == ConditionFailedAction.Exclude)
                {
                    continue;
                }
                IActivator activator = codon.AddIn.CreateObject(codon.Properties["class"]) as IActivator;
                if (activator == null)
                {
                    logger.Error("ExtensionHandler.InitializeAddins() no activator " + codon.Properties["class"] + " in " + codon.AddIn.Name);
                    continue;
                }
                activators.Add(activator);
                activatorAddIns.Add(codon.AddIn.Name);
            }

            foreach (IActivator activator in activators)
            {
                logger.Debug("ExtensionHandler.InitializeAddins() " + activator.GetType().FullName);
                activator.Initialize(args);
            }

            WorkspaceManager.InitializeWorkspaceManager();
            WorkspaceManager.Instance.InitializeWorkspace(true);
        }

        /// <summary>
        /// Calls Start of every activator, telling the splash which add-in starts.
        /// </summary>
        public static void StartAddins(Dictionary<string, string[]> args, ISplashUpdator splashUpdator)
        {
            for (int i = 0; i < activators.Count; i++)
            {
                if (splashUpdator != null)
                {
                    splashUpdator.UpdateStatus(ResourceService.GetString("status_loading_extensions") + " " + activatorAddIns[i]);
                }
                logger.Debug("ExtensionHandler.StartAddins() " + activators[i].GetType().FullName);
                activators[i].Start(args);
            }
            if (splashUpdator != null)
            {
                splashUpdator.UpdateStatus(ResourceService.GetString("status_starting_workbench"));
            }
        }

        /// <summary>
        /// Calls Stop of every activator on a worker thread and waits for them at most timeout
        /// milliseconds, then closes the workspace.
        /// </summary>
        public static void EndAddins(Dictionary<string, string[]> args, int timeout)
        {
            List<IActivator> stopping = activators;
            Thread stopThread = new Thread(delegate()
            {
                foreach (IActivator activator in stopping)
                {
                    try
                    {
                        activator.Stop(args);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("ExtensionHandler.EndAddins() " + activator.GetType().FullName, ex);
                    }
                }
            });
            stopThread.IsBackground = true;
            stopThread.Start();
            if (!stopThread.Join(timeout))
            {
                logger.Warn("ExtensionHandler.EndAddins() add-ins did not stop within " + timeout + " ms");
            }

            if (WorkspaceManager.Instance != null && WorkspaceManager.WS_LOADED)
            {
                WorkspaceManager.Instance.CloseWorkspace();
            }
        }
    }
}
