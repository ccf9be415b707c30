/*
 * Double-buffers the list view with all painting done in WM_PAINT and turns on notify messages,
 * then forwards each notification except background erase, which reduces repaint flicker.
 */
using System.Windows.Forms;

namespace ArduinoRCClientForPCCommon
{
	public class ListViewNF : ListView
	{
		public ListViewNF()
		{
			
			try 
			{
				SetStyle( ControlStyles.AllPaintingInWmPaint| 
					ControlStyles.OptimizedDoubleBuffer, true );

				SetStyle( ControlStyles.EnableNotifyMessage, true );
			}
			catch
			{}
			
		}

		protected override void OnNotifyMessage(Message m)
		{
			try 
			{
				//Filter out the WM_ERASEBKGND message
				if(m.Msg != 0x14) 
				{
					base.OnNotifyMessage(m);
				}
			}
			catch
			{}
			
		}

		

	}
}
