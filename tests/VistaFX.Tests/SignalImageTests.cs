/*
 * Checks that the assembly holding NotificationPanel embeds CMsignl00.png through CMsignl05.png,
 * and that each resource begins with the eight-byte PNG signature.
 */
namespace VistaFX.Tests
{
	using System.IO;
	using Xunit;

	public class SignalImageTests
	{
		private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		[Fact]
		public void EachSignalImageIsEmbeddedUnderTheNameSetSignalAsksFor()
		{
			var assembly = typeof(VistaFX.NotificationPanel).Assembly;
			for (int signal = 0; signal <= 5; signal++)
			{
				string name = "CMsignl0" + signal + ".png";
				using (Stream stream = assembly.GetManifestResourceStream(name))
				{
					Assert.True(stream != null, name + " is not embedded");
					byte[] head = new byte[PngSignature.Length];
					// ReadExactly throws if a resource holds fewer than eight bytes, so a
					// truncated image also fails the test.
					stream.ReadExactly(head);
					Assert.Equal(PngSignature, head);
				}
			}
		}
	}
}
