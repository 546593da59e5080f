/*
 * Hosts a WPF notification pane inside a Windows Forms control through a docked ElementHost.
 * Setting TileContainer stores the pane and places its ViewPane in the host. The two indexers look
 * tiles up by source id or by Guid by forwarding to that pane, so they rely on TileContainer
 * having been set first.
 */
#region usings

using Galsarel.General.Configuration;
using Galsarel.Hermes;
using System;
using Galsarel.General.Messenger;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using Control = System.Windows.Forms.Control;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using MessageBox = System.Windows.MessageBox;
using Galsarel.General.UI.Attributes;
using Galsarel.General.UI;
using Galsarel.General.UI.Controls;
using System.Windows.Threading;
using Microsoft.Office.Interop.Outlook;
using Galsarel.Hermes.Interfaces;

#endregion usings

namespace Galsarel.Outlook.UI
{
    public class NotificationPaneHost : System.Windows.Forms.UserControl
    {
        #region privates...
        private INotificationPane m_pane = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        #endregion privates...

        #region constructor...
        public NotificationPaneHost()
        {
            InitializeComponent();
        }
        #endregion constructor...

        #region properties...
        public string Title { get; set; }
        public string Name { get; set; }

        public INotificationPane TileContainer
        {
            get
            {
                return m_pane;
            }
            set
            {
                // The pane is stored before its ViewPane is shown, so a null value has already
                // replaced m_pane when value.ViewPane throws.
                m_pane = value;
                elementHost1.Child = value.ViewPane;
            }
        }
        /// <summary>
        /// Both indexers delegate straight to TileContainer, so what an unknown id returns is
        /// decided by the pane.
        /// </summary>
        public INotificationTile this[string sourceID] { get { return TileContainer[sourceID]; } }
        public INotificationTile this[Guid id] { get { return TileContainer[id]; } }

        #endregion properties...

        #region component designer generated code...
        /// <summary>
        /// The components container is disposed only on an explicit dispose, and the base class
        /// handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ElementHost and docks it to fill the control, adding it while layout is
        /// suspended; its child stays null until TileContainer is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.BackColor = System.Drawing.Color.White;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(150, 150);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // NotificationPaneHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "NotificationPanelHost";
            this.ResumeLayout(false);
        }
        #endregion component designer generated code...

    }

}
