/*
 * Checks the data attributes and XML shape of the model types, the ellipse drawn on a background
 * worker, and the target info panel's labels and click handlers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Data;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void ItemListRoundTripsThroughXmlAsKeyAndValue()
	{
		var items = new List<Item<string, int>> { new Item<string, int> { Key = "driver", Value = 250 } };
		var serializer = new XmlSerializer(typeof(List<Item<string, int>>));
		var xml = new StringWriter();
		serializer.Serialize(xml, items);

		Assert.Contains("<Key>driver</Key>", xml.ToString());
		Assert.Contains("<Value>250</Value>", xml.ToString());
		var back = (List<Item<string, int>>)serializer.Deserialize(new StringReader(xml.ToString()));
		Assert.Equal(("driver", 250), (back[0].Key, back[0].Value));
	}

	[Fact]
	public void UserCarriesItsTableColumnsAndSynchronizedNames()
	{
		Assert.Equal("User", typeof(User).GetCustomAttribute<DataTableAttribute>().Name);
		Assert.True(typeof(DataEntry).IsAssignableFrom(typeof(User)));
		var id = typeof(User).GetProperty("Id").GetCustomAttribute<SynchronizableAttribute>();
		Assert.Equal(("customerid", true, true), (id.Name, id.CanRead, id.CanWrite));
		Assert.Equal("userName", typeof(User).GetProperty("UserName").GetCustomAttribute<DataColumnAttribute>().Name);
		// Every property but these three carries a Synchronizable attribute.
		var unsynchronized = typeof(User).GetProperties().Where(p => p.GetCustomAttribute<SynchronizableAttribute>() == null).Select(p => p.Name);
		Assert.Equal(new[] { "Country", "Phone", "Status" }, unsynchronized.OrderBy(n => n));
	}

	/// <summary>
	/// Clicks DrawEllipse, then runs up to 300 frames a millisecond apart until the texture object
	/// changes; if none arrives it returns the old one and the assertions fail.
	/// </summary>
	static Texture2D Draw(string arguments)
	{
		var texture = Host.Find("Ellipse").GetComponent<UITexture>();
		var before = texture.mainTexture;
		Script.Run("click Ellipse DrawEllipse " + arguments, false);
		for (int i = 0; i < 300 && texture.mainTexture == before; i++) { System.Threading.Thread.Sleep(1); Script.Run("frame", false); }
		return (Texture2D)texture.mainTexture;
	}

	[Fact]
	public void EllipseFillsTheTextureOnceTheWorkerIsDone()
	{
		Scene.Build();
		var pixels = Draw("40 15 8 0 0,0");
		// Centre (20,20) gets the fill, blue at alpha 0.1, and the corner stays clear; (34,20) is
		// inside but (20,29) is not, so this shape is wider than tall.
		Assert.Equal((0f, 0f, 1f, 0.1f), (pixels.GetPixel(20, 20).r, pixels.GetPixel(20, 20).g, pixels.GetPixel(20, 20).b, pixels.GetPixel(20, 20).a));
		Assert.Equal(0f, pixels.GetPixel(0, 0).a);
		Assert.True(pixels.GetPixel(34, 20).a > 0 && pixels.GetPixel(20, 29).a == 0);

		pixels = Draw("40 40 15 8 90 0,0");
		// With the extra 90 the long axis moves to y.
		Assert.True(pixels.GetPixel(20, 34).a > 0 && pixels.GetPixel(29, 20).a == 0);

		pixels = Draw("40 15 0 9,4 0,0");
		Assert.True(pixels.GetPixel(20, 24).a > 0 && pixels.GetPixel(20, 26).a == 0);

		// This request is not waited for; the texture that arrives next must be the later 600-wide
		// one.
		Script.Run("click Ellipse DrawEllipse 200 80 60 0 0,0", false);
		pixels = Draw("600 250 200 0 0,0");
		Assert.Equal((600, 0.1f), (pixels.width, pixels.GetPixel(300, 480).a));
	}

	[Fact]
	public void TargetInfoShowsTheShotAndCallsOnlyTheLastHandler()
	{
		// Setting a click handler replaces the previous one, so only second and remove run.
		var output = Script.Run(@"click TargetInfo UpdateInfo 150 2 5
set TargetInfo OnReplayButtonClick first
set TargetInfo OnReplayButtonClick second
set TargetInfo OnDeleteButtonClick remove
click ReplayButton OnClick
click DeleteButton OnClick
click TargetInfo ShowButtons false
show TargetInfo");

		Assert.Equal(@"handler second: ReplayButton
handler remove: DeleteButton
TargetInfo
  TargetDistance ""TARGET DISTANCE: 150 YDS""
  ShotNumber ""SHOT 2 OF 5""
", output.Replace("\r", ""));
	}
}
