/*
 * Shows a modal message box whose text can hold clickable links, with an optional system icon and
 * one OK button. Show builds the form, wraps the text, picks the icon and then marks every range
 * that UrlLocation.FindUrls reports as a link, with that UrlLocation as the link data. The click
 * handler reads the data back to open or copy the address. TranslateIcon and the icon's Paint
 * handler share the boxIcon field.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
    class HyperlinkMessageBox : Form
    {
        private IContainer components;
        private LinkLabel messageLabel;
        private FlowLayoutPanel flowLayoutPanelMessage;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button buttonOk;
        private PictureBox pictureBoxIcon;
        /// <summary>
        /// Set by TranslateIcon and drawn by pictureBoxIcon_Paint; null means no icon and a hidden
        /// picture box.
        /// </summary>
        private Icon boxIcon;
        private FlowLayoutPanel flowLayoutPanelButtons;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// The outer panel stacks the message row above the button row. The button row flows right
        /// to left, which keeps OK at the right edge. The form grows and shrinks to fit the label,
        /// and the icon box stays hidden until TranslateIcon shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanelMessage = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.flowLayoutPanelMessage.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxIcon ) ).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F );
            this.messageLabel.Location = new System.Drawing.Point( 41, 0 );
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size( 16, 15 );
            this.messageLabel.TabIndex = 0;
            this.messageLabel.TabStop = true;
            this.messageLabel.Text = "...";
            this.messageLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.messageLabel_LinkClicked );
            // 
            // flowLayoutPanelMessage
            // 
            this.flowLayoutPanelMessage.AutoSize = true;
            this.flowLayoutPanelMessage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelMessage.Controls.Add( this.pictureBoxIcon );
            this.flowLayoutPanelMessage.Controls.Add( this.messageLabel );
            this.flowLayoutPanelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelMessage.Location = new System.Drawing.Point( 24, 24 );
            this.flowLayoutPanelMessage.Margin = new System.Windows.Forms.Padding( 24 );
            this.flowLayoutPanelMessage.Name = "flowLayoutPanelMessage";
            this.flowLayoutPanelMessage.Size = new System.Drawing.Size( 152, 38 );
            this.flowLayoutPanelMessage.TabIndex = 1;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point( 3, 3 );
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size( 32, 32 );
            this.pictureBoxIcon.TabIndex = 3;
            this.pictureBoxIcon.TabStop = false;
            this.pictureBoxIcon.Visible = false;
            this.pictureBoxIcon.Paint += new System.Windows.Forms.PaintEventHandler( this.pictureBoxIcon_Paint );
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add( this.flowLayoutPanelMessage );
            this.flowLayoutPanel2.Controls.Add( this.flowLayoutPanelButtons );
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point( 0, 0 );
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding( 0 );
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size( 204, 142 );
            this.flowLayoutPanel2.TabIndex = 2;
            // 
            // flowLayoutPanelButtons
            // 
            this.flowLayoutPanelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanelButtons.Controls.Add( this.buttonOk );
            this.flowLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Location = new System.Drawing.Point( 0, 86 );
            this.flowLayoutPanelButtons.Margin = new System.Windows.Forms.Padding( 0 );
            this.flowLayoutPanelButtons.MinimumSize = new System.Drawing.Size( 200, 0 );
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            this.flowLayoutPanelButtons.Padding = new System.Windows.Forms.Padding( 3, 11, 3, 11 );
            this.flowLayoutPanelButtons.Size = new System.Drawing.Size( 200, 51 );
            this.flowLayoutPanelButtons.TabIndex = 3;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point( 116, 14 );
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // HyperlinkMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size( 204, 142 );
            this.Controls.Add( this.flowLayoutPanel2 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HyperlinkMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.flowLayoutPanelMessage.ResumeLayout( false );
            this.flowLayoutPanelMessage.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxIcon ) ).EndInit();
            this.flowLayoutPanel2.ResumeLayout( false );
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        public HyperlinkMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters here. The text is wrapped and assigned before links are searched, and
        /// the label's existing links are cleared before the found ranges are added.
        /// </summary>
        public static void Show(IWin32Window parentWindow, string text, string caption, MessageBoxIcon icon)
        {
            HyperlinkMessageBox messageBox = new HyperlinkMessageBox
            {
                Text = caption
            };

            messageBox.messageLabel.Text = text.BreakUpLongLines(75);
            messageBox.TranslateIcon(icon);
            messageBox.messageLabel.Links.Clear();
            // Start and Length index into the wrapped text the label now shows, not into the
            // original text, so wrapping must come first.
            foreach (UrlLocation location in UrlLocation.FindUrls(messageBox.messageLabel.Text))
            {
                messageBox.messageLabel.Links.Add(location.Start, location.Length, location);
            }

            // Blocks until OK returns DialogResult.OK or the window is closed, then releases the
            // form.
            messageBox.ShowDialog( parentWindow );
            messageBox.Dispose();
        }

        /// <summary>
        /// MessageBoxIcon has aliased values, so Error and Stop fall into the Hand case, Warning
        /// into Exclamation and Information into Asterisk. Unlisted values get the information
        /// icon.
        /// </summary>
        private void TranslateIcon( MessageBoxIcon icon )
        {
            switch ( icon )
            {
                case MessageBoxIcon.None:
                    boxIcon = null;
                    break;
                case MessageBoxIcon.Hand:
                    boxIcon = SystemIcons.Error;
                    break;
                case MessageBoxIcon.Question:
                    boxIcon = SystemIcons.Question;
                    break;
                case MessageBoxIcon.Exclamation:
                    boxIcon = SystemIcons.Exclamation;
                    break;
                case MessageBoxIcon.Asterisk:
                    boxIcon = SystemIcons.Information;
                    break;
                default:
                    boxIcon = SystemIcons.Information;
                    break;
            }

            pictureBoxIcon.Visible = ( boxIcon != null );
        }

        private void messageLabel_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            // Only links added in Show carry a UrlLocation; any other link is ignored.
            UrlLocation url = e.Link.LinkData as UrlLocation;
            if ( url != null )
            {
                if ( e.Button == MouseButtons.Left )
                {
                    // The link is marked visited only when Open reports success.
                    e.Link.Visited = url.Open();
                }
                else
                {
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    ToolStripMenuItem open = new ToolStripMenuItem( "Open link" );
                    open.Click += (s, args) => url.Open();
                    contextMenu.Items.Add( open );
                    ToolStripMenuItem copyAsText = new ToolStripMenuItem( "Copy address" );
                    copyAsText.Click += (s, args) => Clipboard.SetText(url.Address);
                    contextMenu.Items.Add( copyAsText );
                    // The menu is released once it has closed and any chosen item has run.
                    contextMenu.Closed += (s, args) => BeginInvoke( new MethodInvoker( contextMenu.Dispose ) );
                    contextMenu.Show( Control.MousePosition );
                }
            }
        }

        /// <summary>
        /// Draws at the box's origin, which fills its 32 by 32 size.
        /// </summary>
        private void pictureBoxIcon_Paint( object sender, PaintEventArgs e )
        {
            if ( boxIcon != null )
            {
                e.Graphics.DrawIcon( boxIcon, 0, 0 );
            }
        }
    }
}
