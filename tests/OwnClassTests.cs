/*
 * Unit tests for the game's own helpers: encrypted prefs, stats, a card deck, key bindings, XML
 * reading, spline sampling and object pooling. Each test starts from a reset host (HostTest), and
 * none registers the example game. Tests that need scenes or prefabs add their own through Host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class OwnClassTests : HostTest
{
	[Fact]
	public void EncryptedValueReadsBackAndAnEditedOneGivesTheDefault()
	{
		// The stored string must not contain "42" in plain text. Dropping its first character and
		// appending "A" makes GetInt reject it and return the default, -1.
		NoMathEncryption.SetInt("Points", 42);
		Assert.Equal(42, NoMathEncryption.GetInt("Points", -1));
		string stored = PlayerPrefs.GetString("Points");
		Assert.DoesNotContain("42", stored);
		PlayerPrefs.SetString("Points", stored.Substring(1) + "A");
		Assert.Equal(-1, NoMathEncryption.GetInt("Points", -1));
	}

	[Fact]
	public void StatKeepsItsSavedValueResetsAndTakesANewInitial()
	{
		// A stat saved to the temp prefs file is still 3 after a reset that points at the same
		// file.
		string file = Path.GetTempFileName();
		Host.PrefsFile = file;
		NoStats.Instance().GetIntStat("Racer0Place").SetStat(3, true);
		Host.Reset();
		Host.PrefsFile = file;
		NoStatInt place = NoStats.Instance().GetIntStat("Racer0Place");
		Assert.Equal(3, place.value);
		// Reset goes back to the initial value, 10 for Racer0Place; after OverrideInitial(7),
		// Reset gives 7.
		place.Reset();
		Assert.Equal(10, place.value);
		place.OverrideInitial(7);
		place.Reset();
		Assert.Equal(7, place.value);
		File.Delete(file);
	}

	[Fact]
	public void DeckNeverDealsACardTwiceOrARemovedOne()
	{
		// A ten-card deck with card 4 removed deals nine cards: each of the other nine exactly
		// once.
		NoMathDeck deck = new NoMathDeck(10, 1f);
		deck.RemoveCard(4);
		List<int> cards = Enumerable.Range(0, 9).Select(i => deck.GetCard(true)).ToList();
		Assert.Equal(Enumerable.Range(0, 10).Where(c => c != 4), cards.OrderBy(c => c));
	}

	[Fact]
	public void KeyBindingFiresOncePerPressEndsWithItsSceneAndMayRemoveAllInsideAHandler()
	{
		Host.AddScene("A", () => {});
		Host.AddScene("B", () => {});
		Host.LoadScene("A");
		int first = 0, second = 0;
		// The first handler clears every binding during its own call. So the second Escape handler
		// is never reached, and the later press fires nothing.
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kDown, () => { first++; NoInputKey.Instance().RemoveAllEvents(); });
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kDown, () => second++);
		Host.KeyDown(KeyCode.Escape);
		// Holding the key for 0.2 s of frames must not call the handler again.
		Host.Run(0.2f);
		Host.KeyUp(KeyCode.Escape);
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(1, first);
		Assert.Equal(0, second);

		// A binding added while scene A is loaded is dropped when B loads, so Return does nothing
		// there.
		NoInputKey.Instance().AddEvent(KeyCode.Return, NoInputKey.Type.kDown, () => second++);
		Host.LoadScene("B");
		Host.KeyDown(KeyCode.Return);
		Host.Frame();
		Assert.Equal(0, second);
	}

	[Fact]
	public void BrokenXmlIsNull()
	{
		// The speed tag is never closed, so the XML is malformed and GetXml gives null. The
		// well-formed version reads back "4".
		Assert.Null(NoFileXML.GetXml("<data><speed>4</data>"));
		Assert.Equal("4", NoFileXML.GetXmlNodeString("speed", NoFileXML.GetXml("<data><speed>4</speed></data>")));
	}

	[Fact]
	public void PointsAreEvenlySpacedAlongACurvedSpline()
	{
		NoSpline spline = new GameObject("Spline").AddComponent<NoSpline>();
		// Two points with opposite tangents form a U-turn from (0,0,0) to (10,0,0): the first
		// heads along +z and the second comes back along -z.
		Vector3[][] controls = { new[] { new Vector3(0, 0, -10), Vector3.zero, new Vector3(0, 0, 10) }, new[] { new Vector3(10, 0, 10), new Vector3(10, 0, 0), new Vector3(10, 0, -10) } };
		foreach( Vector3[] c in controls )
		{
			NoSplinePoint p = new NoSplinePoint();
			p.mHandle0 = new GameObject("In").transform;
			p.mHandle0.position = c[0];
			p.mRoot = new GameObject("Root").transform;
			p.mRoot.position = c[1];
			p.mHandle1 = new GameObject("Out").transform;
			p.mHandle1.position = c[2];
			spline.points.Add(p);
		}
		Vector3[] points;
		Quaternion[] rotations;
		// Eleven samples give ten gaps; each gap must be within 2% of the average.
		NoSplineUtil.GetPointsAndRotations(spline, 11, out points, out rotations, 200);
		float[] gaps = Enumerable.Range(1, 10).Select(i => Vector3.Distance(points[i - 1], points[i])).ToArray();
		Assert.All(gaps, g => Assert.InRange(g, gaps.Average() * 0.98f, gaps.Average() * 1.02f));
		// The two ends are closer than 0.8 of the summed gaps, which shows the path curves; the
		// first and last samples lie on the two roots.
		Assert.True(Vector3.Distance(points[0], points[10]) < gaps.Sum() * 0.8f);
		Assert.Equal(Vector3.zero, points[0]);
		Assert.Equal(new Vector3(10, 0, 0), points[10]);
	}

	[Fact]
	public void PooledObjectComesBackAfterReturnToPool()
	{
		// The prefab is registered under the "Fx" folder that the pool is given in Init.
		Host.AddPrefab("Fx/Smoke", () => new GameObject("Smoke"));
		NoPool pool = new GameObject("Pool").AddComponent<NoPool>();
		pool.Init("Fx");
		GameObject smoke = pool.GetGameObject("Smoke", true);
		// While the first object is still out, a second request gets a different object; once the
		// first is returned, it is handed out again.
		Assert.NotSame(smoke, pool.GetGameObject("Smoke", true));
		smoke.GetComponent<NoPoolInstance>().ReturnToPool();
		Assert.Same(smoke, pool.GetGameObject("Smoke", true));
	}
}
