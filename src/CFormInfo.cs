/*
 * Shows a borderless, topmost message window that fades in, stays for a while, then fades out and
 * closes itself. TextMsg must be set before the form is shown; if it is null, Load returns early
 * and no timer ever starts. Load sizes the form around the label, draws a double border into a
 * background bitmap, centres the form and starts timer1. timer1 raises Opacity by 0.05 every 20
 * ms, then hands off to timer2, which after 2000 ms switches timer1 to lowering Opacity until the
 * form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarteBex
{
	public partial class CFormInfo : Form
	{
        /// <summary>
        /// 0 while fading in; timer2_Tick sets it to 1 so timer1 fades out instead.
        /// </summary>
        int pvlFlag = 0;
        /// <summary>
        /// The first tick raises this to 0.1, which matches the form's starting Opacity.
        /// </summary>
        double pvfOpacity = 0.05;
        public string TextMsg = null;

        public CFormInfo() {
			InitializeComponent();
		}
        private void CFormInfo_Load( object sender, EventArgs e ) {
            if( null == TextMsg ) return;

            labMsg.Text = TextMsg;
            // The margin on each side equals the label's offset, so Left 25 and width 97 give a
            // width of 147.
            this.Size = new Size( labMsg.Width + labMsg.Left + labMsg.Left, labMsg.Height + labMsg.Top + labMsg.Top );

            Bitmap oBmp = new Bitmap( ClientSize.Width, ClientSize.Height );
            Graphics gr = Graphics.FromImage( oBmp );
            Rectangle oRect = this.ClientRectangle;
            // Shrinking by one pixel keeps the right and bottom edges of the outer rectangle
            // inside the bitmap.
            oRect.Width--;
            oRect.Height--;
            gr.DrawRectangle( Pens.OrangeRed, oRect );
            oRect.Inflate( -3, -3 );
            gr.DrawRectangle( Pens.Orange, oRect );
            gr.Dispose();

            BackgroundImage = oBmp;

            CenterToScreen();
            timer1.Start();
        }
        private void timer1_Tick( object sender, EventArgs e ) {
            if( 0 == pvlFlag ) {
                pvfOpacity += 0.05;
                if( 1.0 >= pvfOpacity ) {
                    Opacity = pvfOpacity;
                } else {
                    // Once the value passes 1.0 the fade-in stops, and timer2 holds the window
                    // fully visible.
                    timer1.Stop();
                    timer2.Start();
                }
            } else {
                pvfOpacity -= 0.05;
                // The fade-out ends by closing the form instead of leaving an invisible window
                // open.
                if( 0 < pvfOpacity ) Opacity = pvfOpacity; else Close();
            }
        }
        private void timer2_Tick( object sender, EventArgs e ) {
            pvlFlag = 1;
            timer1.Start();
        }
	}
}
