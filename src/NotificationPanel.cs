/*
 * Builds one bordered popup that shows a signal-strength image beside a title and a line of text,
 * and places it in a corner of the working area of the screen containing point (0,0). The
 * constructor assembles the visual tree and takes two screen readings once. Show later scales
 * working-area pixels by those readings to set the popup's absolute offsets. SetTitle, SetText and
 * SetSignal change the content in place, and PanelInstance holds a single shared panel.
 */
namespace VistaFX
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Media.Animation;
	using System.Reflection;
	using System.Diagnostics;

	public class NotificationPanel
	{
		private Popup infoTip;
		private StackPanel stackPanel;
		private TextBlock popupTitle;
		private TextBlock popupText;
		private Image icon;

		/// <summary>
		/// These are read once in the constructor and are not refreshed anywhere here.
		/// </summary>
		private int dpiX;
		private int dpiY;

		public NotificationPanel()
		{
			// the initial Back-Ground colour of notification panel
			LinearGradientBrush titleBackground = new LinearGradientBrush(Colors.White, Colors.AliceBlue, 90);

			// draw the signel strengh inside the notification panel
			this.icon = new Image();
			// The image must already exist, because SetSignal assigns its Source; level 0 gives
			// the starting picture.
			this.SetSignal(0);
			this.icon.Stretch = Stretch.None;
			this.icon.Margin = new Thickness(5);

			this.popupTitle = new TextBlock();
			this.popupTitle.Text = "Popup Title";
			this.popupTitle.Foreground = Brushes.Black;

			this.infoTip = new Popup();
			this.popupText = new TextBlock();
			this.popupText.Text = "Popup Text";
			this.popupText.Foreground = Brushes.DimGray;

			StackPanel titlePanel = new StackPanel();
			titlePanel.VerticalAlignment = VerticalAlignment.Center;
			titlePanel.Margin = new Thickness(5);
			titlePanel.Children.Add(popupTitle);
			titlePanel.Children.Add(popupText);

			this.stackPanel = new StackPanel();
			this.stackPanel.Orientation = Orientation.Horizontal;
			this.stackPanel.VerticalAlignment = VerticalAlignment.Center;
			this.stackPanel.HorizontalAlignment = HorizontalAlignment.Center;
			this.stackPanel.Children.Add(this.icon);
			this.stackPanel.Children.Add(titlePanel);
			Border border = new Border();
			border.BorderBrush = Brushes.DimGray;
			border.Background = titleBackground;
			border.Child = this.stackPanel;
			border.BorderThickness = new Thickness(1);
			border.CornerRadius = new CornerRadius(3);
			border.Padding = new Thickness(3);
			border.ClipToBounds = true;
			this.infoTip.Child = border;
			this.infoTip.AllowsTransparency = true;
			this.infoTip.PopupAnimation = PopupAnimation.Fade;
			// With AbsolutePoint, HorizontalOffset and VerticalOffset are screen positions, which
			// Show computes. Show subtracts the fixed 260 by 65 size so that the popup's far
			// corner meets the edge.
			this.infoTip.Placement = PlacementMode.AbsolutePoint;
			this.infoTip.Width = 260;
			this.infoTip.Height = 65;
			// The device context is released right after both readings are taken.
			IntPtr deviceContext = NativeMethods.GetDC(0);
			// These readings are the divisors Show uses to scale each corner position, so
			// they must be non-zero.
			this.dpiX = NativeMethods.GetDeviceCaps(deviceContext, 88);
			this.dpiY = NativeMethods.GetDeviceCaps(deviceContext, 90);
			NativeMethods.ReleaseDC(0, deviceContext);
		}

		public void Show()
		{
			System.Drawing.Point point = new System.Drawing.Point(0, 0);
			System.Drawing.Rectangle screen = System.Windows.Forms.Screen.GetWorkingArea(point);
			// The branches are tested in this order, so a working area shifted both right and down
			// takes the left branch.
			if (screen.X > 0)
			{
				//Indicator if the taskbar is at the left of the screen
				// The left and top branches convert working-area pixels with the bottom branch's DPI
				// scaling.
				infoTip.VerticalOffset = screen.Bottom * 96 / this.dpiY - infoTip.Height;
				infoTip.HorizontalOffset = screen.Left * 96 / this.dpiX;
			}
			else if (screen.Y > 0)
			{
				//Indicator if the taskbar is on the top
				infoTip.VerticalOffset = screen.Top * 96 / this.dpiY;
				infoTip.HorizontalOffset = screen.Right * 96 / this.dpiX - infoTip.Width;
			}
			else
			{
				//To determine if there is a toolbar on the bottom
				int toolbar = 0;
				System.Drawing.Rectangle screenBounds = System.Windows.Forms.Screen.GetBounds(point);

				// When the working area reaches the bottom of the screen bounds, the popup is
				// lifted a further 30 pixels; otherwise the working-area bottom is used as is.
				if (screen.Bottom == screenBounds.Bottom)
				{
					toolbar = 30;
				}
				// Every operand is an integer, so the scaling truncates before it becomes a
				// double. For example, with Bottom 1040, no lift and a reading of 120, 1040*96/120
				// gives 832, and the top becomes 832-65=767.
				double verticalOffset = (screen.Bottom - toolbar) * 96 / this.dpiY;
				this.infoTip.VerticalOffset = verticalOffset - this.infoTip.Height;

				double horizontalOffset = screen.Right * 96 / this.dpiX;
				this.infoTip.HorizontalOffset = horizontalOffset - this.infoTip.Width;
			}

			// StaysOpen is set to false after opening, so a click outside the popup closes it;
			// Hide closes it explicitly.
			infoTip.IsOpen = true;
			infoTip.StaysOpen = false;
		}

		public void Hide()
		{
			infoTip.IsOpen = false;
		}

		public void SetTitle(string newTitle)
		{
			popupTitle.Text = newTitle;
		}

		public void SetText(string newText)
		{
			popupText.Text = newText;
		}

		public void SetSignal(int signal)
		{
			// Levels outside 0 to 5 keep this default and show the level-0 image.
			string inputSignal = "CMsignl00.png";
			switch (signal)
			{
				case 0: inputSignal = "CMsignl00.png"; break;
				case 1: inputSignal = "CMsignl01.png"; break;
				case 2: inputSignal = "CMsignl02.png"; break;
				case 3: inputSignal = "CMsignl03.png"; break;
				case 4: inputSignal = "CMsignl04.png"; break;
				case 5: inputSignal = "CMsignl05.png"; break;
			}
			try
			{
				BitmapImage bImg = new BitmapImage();
				bImg.BeginInit();
				// Each resource is looked up by its manifest name, spelled exactly as in the
				// switch.
				bImg.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream(inputSignal);
				// Decoding at 50 pixels wide scales the height in proportion.
				bImg.DecodePixelWidth = 50;
				bImg.EndInit();
				this.icon.Source = bImg;
			}
			catch (Exception ex)
			{
				// A failed load is only written to debug output, and the icon keeps the image it
				// already had.
				Debug.Print(ex.ToString() + "\n");
			}
		}
	}

	public class PanelInstance
	{
		/// <summary>
		/// Created once, when the type is first used; as a WPF object it must be used from the
		/// thread that created it.
		/// </summary>
		public static readonly NotificationPanel thePanel = new NotificationPanel();
	}
}
