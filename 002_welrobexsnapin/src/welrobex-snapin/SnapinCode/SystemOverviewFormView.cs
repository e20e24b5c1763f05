using System.Windows.Forms;
using Microsoft.ManagementConsole;
using static fenbeTor.welrobexSnapIn;
using fenbeTor.Properties;

namespace fenbeTor
{
    /// <summary>
    /// > Callback FormView for the System Overview View
    /// </summary>
    public class SystemOverviewFormView : FormView
    {
        SystemOverviewControl systemOverviewControl = null;

        /// <summary>
        /// constructor for the System Overview Form View
        /// </summary>
        public SystemOverviewFormView() { }

        /// <summary>
        /// >  Initializes the FormView
        /// </summary>
        /// <param name="status">Asyncronous operation status</param>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);

            systemOverviewControl = (SystemOverviewControl)this.Control;

            SystemScopeNode systemScopeNode = ScopeNode as SystemScopeNode;

            if (systemScopeNode != null)
            {
                systemScopeNode.SystemOverviewFormView = this;
                systemScopeNode.SystemOverviewControl = systemOverviewControl;
                systemScopeNode.SystemOverviewControl.SystemScopeNode = systemScopeNode;
            }
        }       
    }
}
