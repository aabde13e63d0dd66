/*
 * Builds toolbar items from codons loaded out of the add-in text below and checks them. The tests
 * cover how conditions set visibility, enabled and checked state, how tooltips treat ampersands,
 * and how the numeric text box filters keys and runs its command. The add-in imports this test
 * assembly, so the condition evaluator and the command class at the end of the file are the ones
 * its codons name. ToolbarTestFails returns false for every call, so the action of each condition
 * in the definition applies.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workbench.Gui;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Toolbar items built from codons: state from conditions, tooltip text, numeric box keys.
    /// </summary>
    public class ToolbarTests
    {
        /// <summary>
        /// The XML escapes turn the tooltip into "Save &amp;&amp; &amp;Send", and the tests expect
        /// "Save &amp; Send" from it: a doubled ampersand stays as one, and a single one is
        /// dropped.
        /// </summary>
        const string AddinXml = @"<AddIn name='ToolbarTests'>
  <Runtime><Import assembly='Program.Tests'><ConditionEvaluator name='ToolbarTestFails' class='Program.Tests.ToolbarTestFails' /></Import></Runtime>
  <Path name='/ToolbarTests'>
    <ToolbarItem id='Plain' tooltip='Save &amp;&amp; &amp;Send' class='Program.Tests.ToolbarTestCommand' />
    <Condition name='ToolbarTestFails' action='Exclude'><ToolbarItem id='Hidden' class='Program.Tests.ToolbarTestCommand' /></Condition>
    <Condition name='ToolbarTestFails' action='Disable' checked='true'><ToolbarItem id='Disabled' class='Program.Tests.ToolbarTestCommand' /></Condition>
    <ToolbarItem id='Number' type='NumericTextBox' label='Copies' tooltip='Copies &amp;&amp; &amp;Pages' class='Program.Tests.ToolbarTestCommand' />
  </Path>
</AddIn>";

        static Codon CodonOf(string id)
        {
            // The text is written to a fixed temporary file, loaded into the global AddInTree and
            // deleted, all on each call.
            string file = Path.Combine(Path.GetTempPath(), "ToolbarTests.addin");
            File.WriteAllText(file, AddinXml);
            AddInTree.Load(file);
            File.Delete(file);
            // Find returns null when no codon has the id.
            return AddInTree.GetCodons("/ToolbarTests").Find(c => c.Id == id);
        }

        [Theory]
        [InlineData("Plain", true, true, false)]
        [InlineData("Hidden", false, true, false)]
        [InlineData("Disabled", true, false, true)]
        public void StripButton_TakesStateFromConditions(string id, bool available, bool enabled, bool isChecked)
        {
            // The test object is passed as the caller that condition evaluators receive.
            ToolbarStripButton button = new ToolbarStripButton(CodonOf(id), this);
            // Exclude makes the item unavailable and Disable turns it off; the Disabled row also
            // reads checked='true' from its condition.
            Assert.Equal(available, button.Available);
            Assert.Equal(enabled, button.Enabled);
            Assert.Equal(isChecked, button.Checked);
            // The button and its command are linked, so the command can reach the toolbar item it
            // belongs to.
            Assert.Same(button, button.ToolCommand.ToolbarItem);
        }

        [Fact]
        public void Tooltips_DropSingleAmpersandsAndKeepDoubledOnes()
        {
            Assert.Equal("Save & Send", new ToolbarStripButton(CodonOf("Plain"), this).ToolTipText);
            Assert.Equal("Copies & Pages", new ToolBarNumericTextBox(CodonOf("Number"), this).ToolTipText);
        }

        [Fact]
        public void NumericTextBox_TakesDigitsOnlyAndRunsItsCommandOnReturn()
        {
            TestNumericBox box = new TestNumericBox(CodonOf("Number"));
            // The box starts out showing its label as its text.
            Assert.Equal("Copies", box.Text);
            // Press returns Handled: digits and backspace pass, while letters and the minus sign
            // are refused, so negative numbers cannot be typed.
            Assert.False(box.Press('7'));
            Assert.False(box.Press('\b'));
            Assert.True(box.Press('x'));
            Assert.True(box.Press('-'));

            int runs = ((ToolbarTestCommand)box.ToolCommand).Runs;
            // Keys other than Return leave the run count unchanged, and Return runs the command
            // once.
            box.KeyDown(Keys.A);
            Assert.Equal(runs, ((ToolbarTestCommand)box.ToolCommand).Runs);
            box.KeyDown(Keys.Return);
            Assert.Equal(runs + 1, ((ToolbarTestCommand)box.ToolCommand).Runs);
        }

        class TestNumericBox : ToolBarNumericTextBox
        {
            /// <summary>
            /// A null caller is passed here, while the other tests pass the test object.
            /// </summary>
            public TestNumericBox(Codon codon) : base(codon, null) { }

            /// <summary>True when the key press is refused.</summary>
            public bool Press(char c)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                // The subclass exists to call the protected key handlers directly, without a
                // window or real input.
                OnKeyPress(e);
                return e.Handled;
            }

            public void KeyDown(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
            }
        }
    }

    public class ToolbarTestCommand : AbstractKMToolCommand
    {
        /// <summary>
        /// Run increases Runs, so the tests can count how often a key press ran the command.
        /// </summary>
        public int Runs;

        public override void Run()
        {
            Runs++;
        }
    }

    public class ToolbarTestFails : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            // Returning false makes every condition that uses this evaluator fail.
            return false;
        }
    }
}
