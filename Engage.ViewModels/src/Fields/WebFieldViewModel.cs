/*
 * Field view model for a web field, reporting FieldType.Web. It wraps the field's web result, and
 * the constructor wraps each usable authentication hint as a WebResultViewModel.
 */
using ZenvoLin;
using System;
using System.Collections.Generic;

namespace Engage.ViewModels.Fields
{
    public class WebFieldViewModel : FieldViewModel
    {
        private WebResultViewModel m_webResultVM;
        private List<WebResultViewModel> m_hintsVM;

        public WebFieldViewModel(IWebField webField)
            : base(webField)
        {
            m_webResultVM = new WebResultViewModel(webField.getWebResult());

            foreach (WebAuthenticationHint hint in webField.getHints())
            {
                // Hints that are null or carry no web result are skipped rather than wrapped.
                if (hint != null && hint.webResultHint != null)
                {
                    Hints.Add(new WebResultViewModel(hint.webResultHint));
                }

            }
        }

        public WebResultViewModel WebResult { get { return m_webResultVM; } }
        public List<WebResultViewModel> Hints
        {
            get
            {
                // Created on first access, so Hints never returns null, even when no hint was
                // added.
                if (m_hintsVM == null)
                {
                    m_hintsVM = new List<WebResultViewModel>();
                }
                return m_hintsVM;
            }
        }

        public override FieldType Type
        {
            get { return FieldType.Web; }
        }
    }
}
