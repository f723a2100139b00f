/*
 * At commit, asks for a PDF target file and stores it in the destination-path parameter. This
 * happens only after the parent has raised Selected at least once, which sets m_isRequestAllowed
 * and detaches the handler.
 */
using System;

namespace Vallania.PrintSchema.ViewModels
{
    public class DestinationPDFViewModel : OptionViewModelBase
    {
        private IStringParameterViewModel m_path;
        private bool m_isRequestAllowed;

        public override bool Commit(bool committing)
        {
            bool result = base.Commit(committing);
            // A false base result, or an empty file name from the dialog, stops the commit and
            // leaves the path unchanged.
            if (committing && IsSelected && m_isRequestAllowed && result)
            {
                string dialogTitle = Context.StringResources.GetStringResourceAsync("SavePDFDialogTitle").Result;
                string file = Context.GetTargetFileNameAsync(dialogTitle, TargetFileType.FileTypePDF).Result;
                if (string.IsNullOrEmpty(file))
                    return false;
                m_path.Value = file;
            }

            return result;
        }

        protected override void InitializeSettings()
        {
            m_path = Context.PrintQueueData.Parameters["lorriria:JobDestinationPath"] as IStringParameterViewModel;
            Parent.Selected += ParentSelectedHandler;
            base.InitializeSettings();
        }

        protected override void DisposeResources(bool disposing)
        {
            // The handler is still attached only while m_isRequestAllowed is false, so it is
            // removed only in that case.
            if (!IsDisposed && disposing && Parent != null && !m_isRequestAllowed)
                Parent.Selected -= ParentSelectedHandler;
            m_path = null;
            base.DisposeResources(disposing);
        }

        private void ParentSelectedHandler(object sender, EventArgs e)
        {
            m_isRequestAllowed = true;
            Parent.Selected -= ParentSelectedHandler;
        }
    }
}
