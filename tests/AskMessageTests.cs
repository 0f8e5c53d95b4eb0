/*
 * Drives the modal question box from an Application.Idle handler, ticks its check box and clicks
 * Yes, then checks that the result and the check-box state are read back from the native dialog
 * object.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public unsafe class AskMessageTests
	{
		[Fact]
		public void QuestionBoxGivesTheAnswerAndTheCheckBox()
		{
			AskMessageManaged* dialog = Program.NewAskMessage("Delete the take?");
			Module1.AskMessageManaged_SetType(dialog);
			EventHandler idle = null;
			// Idle fires repeatedly while ShowDialog runs its modal loop, so the handler returns
			// until the form is open and then unsubscribes before acting, so it acts only once.
			idle = delegate
			{
				Form form = Application.OpenForms.OfType<syriVo.AskMessage>().FirstOrDefault();
				if (form == null)
					return;
				Application.Idle -= idle;
				form.Controls.OfType<CheckBox>().Single().Checked = true;
				// Clicking Yes ends ShowDialog, which lets the asserts below run.
				form.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick();
			};
			Application.Idle += idle;
			Module1.AskMessageManaged_ShowDialog(dialog);

			Assert.Equal(DialogResult.Yes, (DialogResult) Module1.AskMessageManaged_get_Result(dialog));
			Assert.True(Module1.AskMessageManaged_get_DoNotAskAgainChecked(dialog));
		}
	}
}
