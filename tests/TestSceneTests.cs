/*
 * Runs the Test scene, which logs a JSON sample and the server's news info, and the store flow in
 * process.
 */
using System.IO;

public class TestSceneTests {
	[Fact]
	public void JsonSampleAndServerInfoAreLogged () {
		Play play = new Play("Test", "frames 1");
		Assert.Contains("log: value: \"UAZ469\"", play.output);
		Assert.Contains("log: blocknews: \"0\"", play.output);
	}

	[Fact]
	public void StoreConnectsAnswersUnpaidAndConsumesAPaidPurchaseOnce () {
		StringWriter output = Play.InProcess("Test");
		Host.Exec("frames 2");
		Assert.Contains("dialog: Success | Billing init complete inventory contains: 0 products", output.ToString());
		Host.Exec("send Store Buy");
		Host.Exec("frames 1");
		Assert.Contains("dialog: Product Purchase Failed | 1 not paid", output.ToString());
		// Cleared so the Failed check covers only the paid purchase. Splitting into two parts
		// means the consumed line was printed exactly once.
		output.GetStringBuilder().Clear();
		AndroidInAppPurchaseManager.PayForTests();
		Host.Exec("send Store Buy");
		Host.Exec("frames 3");
		Assert.Contains("billing: paid for none_ads\n", output.ToString());
		Assert.Equal(2, output.ToString().Split("billing: consumed none_ads").Length);
		Assert.DoesNotContain("Failed", output.ToString());
	}
}
