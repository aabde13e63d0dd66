// Placeholder declarations (to be replaced by the real code of this area).
#pragma warning disable CS0067, CS0108, CS0114, CS0169, CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace ICSharpCode.Core
{
    public static class ResourceService
    {
        public static void RegisterNeutralStrings(ResourceManager stringManager) { throw null; }
        public static void RegisterNeutralImages(ResourceManager imageManager) { throw null; }
        public static string GetString(string name) { throw null; }
        public static Bitmap GetBitmap(string name) { throw null; }
        public static string Language { get; set; }
    }

    public static class PropertyService
    {
        public static string Get(string property) { throw null; }
        public static T Get<T>(string property, T defaultValue) { throw null; }
        public static void Set<T>(string property, T value) { throw null; }
        public static void Save() { throw null; }
    }

    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    public class PropertyChangedEventArgs { }

    public class Properties
    {
        public Properties() { }
        public string this[string property] { get { throw null; } set { throw null; } }
        public string[] Elements { get { throw null; } }
        public int Count { get { throw null; } }
        public object Get(string property) { throw null; }
        public T Get<T>(string property, T defaultValue) { throw null; }
        public void Set<T>(string property, T value) { throw null; }
        public bool Contains(string property) { throw null; }
        public bool Remove(string property) { throw null; }
        public void ReadProperties(XmlReader reader, string endElement) { throw null; }
        public void WriteProperties(XmlWriter writer) { throw null; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class CoreStartup
    {
        public CoreStartup(string applicationName) { throw null; }
        public string PropertiesName { get; set; }
        public void StartCoreServices() { throw null; }
    }

    public class AddIn
    {
        public object CreateObject(string className) { throw null; }
    }

    public class Codon
    {
        public Properties Properties { get { throw null; } }
        public AddIn AddIn { get { throw null; } }
        public ICondition[] Conditions { get { throw null; } }
        public ConditionFailedAction GetFailedAction(object caller) { throw null; }
    }

    public interface ICondition { }

    public class Condition : ICondition   // ICondition implied by the cast (Condition)c where c is ICondition (ToolbarStripButton.cs:130)
    {
        public Properties Properties { get { throw null; } }
        public ConditionFailedAction Action { get; set; }
    }

    public enum ConditionFailedAction { Nothing, Exclude, Disable }

    public interface IConditionEvaluator
    {
        bool IsValid(object caller, Condition condition);   // implied by implementer DeviceFaxNotificationsConditions (no call site)
    }

    public interface IStatusUpdate
    {
        // members implied by implementers ToolbarStripButton / ToolBarNumericTextBox (no call site through the interface)
        void UpdateStatus();
        void UpdateText();
    }

    public abstract class AbstractCommand
    {
        public virtual object Owner { get; set; }
        public abstract void Run();
    }

    public static class StringParser
    {
        public static string Parse(string input) { throw null; }
    }

    public static class AddInTree
    {
        public static List<T> BuildItems<T>(string path, object caller, bool throwOnNotFound) { throw null; }
    }
}

// =====================================================================================
// Fenvevo.Core.*
