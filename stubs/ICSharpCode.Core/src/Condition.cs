// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System;

namespace ICSharpCode.Core
{
    public interface ICondition
    {
    }

    public enum ConditionFailedAction
    {
        Nothing,
        Exclude,
        Disable
    }

    /// <summary>
    /// Decides a condition of the name it is registered under (ConditionEvaluator in an .addin file);
    /// it may set the condition's Action.
    /// </summary>
    public interface IConditionEvaluator
    {
        bool IsValid(object caller, Condition condition);
    }

    /// <summary>
    /// A Condition element of an .addin file: its evaluator name, its attributes, and the action taken
    /// when it fails (from the "action" attribute, Exclude when none; the evaluator may change it).
    /// </summary>
    public class Condition : ICondition
    {
        readonly ConditionFailedAction defaultAction;

        internal Condition(string name, Properties properties)
        {
            Name = name;
            Properties = properties;
            if (!Enum.TryParse(properties["action"], true, out defaultAction))
            {
                defaultAction = ConditionFailedAction.Exclude;
            }
            Action = defaultAction;
        }

        public string Name { get; private set; }

        public Properties Properties { get; private set; }

        public ConditionFailedAction Action { get; set; }

        /// <summary>
        /// Asks the evaluator registered under Name (a name no evaluator has fails), starting from
        /// the action of the file.
        /// </summary>
        internal bool IsValid(object caller)
        {
            Action = defaultAction;
            IConditionEvaluator evaluator = AddInTree.GetEvaluator(Name);
            return evaluator != null && evaluator.IsValid(caller, this);
        }
    }
}
