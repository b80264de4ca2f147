using System;
using System.Windows.Forms;
using System.Drawing;
using ElriFen.Office;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// A fixed 32 by 32 control that draws an animated spinner image and redraws it on each frame
    /// change.
    /// </summary>
    public class LoadingBarControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Image image;
        private bool isAnimate;

        public LoadingBarControl()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used: also stops the animation and releases the spinner image.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && image != null)
            {
                if (isAnimate)
                {
                    ImageAnimator.StopAnimate(image, OnFrameChanged);
                    isAnimate = false;
                }
                image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LoadingBarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(32, 32);
            this.MinimumSize = new System.Drawing.Size(32, 32);
            this.Name = "LoadingBarControl";
            this.Size = new System.Drawing.Size(32, 32);
            this.ResumeLayout(false);

        }

        #endregion

        public void AnimateImage()
        {
            // The flag keeps the frame handler from being registered again on every paint.
            if (!isAnimate)
            {
                ImageAnimator.Animate(image, OnFrameChanged);
                isAnimate = true;
            }
        }

        /// <summary>
        /// When the image has changed, redraw it
        /// </summary>
        /// <param name="o">Sender Object</param>
        /// <param name="e">EventArgs</param>
        private void OnFrameChanged(Object o, EventArgs e)
        {
            // Invalidate queues a repaint, and OnPaint then advances the frame.
            Invalidate();
        }

        /// <summary>
        /// When the control is painted, display the animated image
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Animation starts on the first paint, because the image is only loaded in OnLoad.
            AnimateImage();
            // Moves the image to its current frame before drawing it.
            ImageAnimator.UpdateFrames();
            Graphics g = e.Graphics;
            g.DrawImage(image, new Point(0, 0));
        }

        /// <summary>
        /// When the control is loaded, load the animated gif & set the image to double buffer the animation
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnLoad(EventArgs e)
        {
            // Double buffering keeps the frame-by-frame redraws from flickering.
            DoubleBuffered = true;
            // The spinner is read from a resource embedded in the add-in assembly, so the resource
            // name must match the source key plus "spinner.gif".
            image = Image.FromStream(typeof(ThisAddIn).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + "spinner.gif"));
            base.OnLoad(e);
        }
    }
}
