using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Example;

public class ToolTests : GameTest
{
	[Fact]
	public void RemoteDataIsAppliedToItsStatOnceAndBrokenDataChangesNothing()
	{
		// The remote server can't be had: a loopback server answers, and the proxy setting points the request there.
		string body = "<data><Season>3</Season>";
		int requests = 0;
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task.Run(() =>
		{
			while( true )
				using( TcpClient client = server.AcceptTcpClient() )
				{
					StreamReader request = new StreamReader(client.GetStream());
					while( request.ReadLine() != "" ) {}
					requests++;
					client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
				}
		});
		IWebProxy proxy = HttpClient.DefaultProxy;
		CultureInfo culture = CultureInfo.CurrentCulture;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try
		{
			Host.LoadScene("Splash");
			Play("data jetski.xml Season int");
			Assert.Equal(1, Logged("Warning: NoLoadData: failed to load a propper xml"));
			Assert.Equal(0, NoStats.Instance().GetIntStat("Season").value);

			// The next start of the player gets the data, saved; a second start does not fetch it again.
			NewStart();
			body = "<data><Season>3</Season></data>";
			Host.LoadScene("Splash");
			Play("data jetski.xml Season bogus", "data jetski.xml Season int", "data jetski.xml Season int");
			Assert.Equal(3, NoStats.Instance().GetIntStat("Season").value);
			Assert.Equal(3, PlayerPrefs.GetInt("Season"));
			Assert.Equal(2, requests);

			// Where a comma is the decimal separator, the data's dotted decimal is still read as it is written.
			NewStart();
			body = "<data><Touch>0.7</Touch></data>";
			CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			Host.LoadScene("Splash");
			Play("data jetski.xml Touch float");
			Assert.Equal(0.7f, NoStats.Instance().GetFloatStat("Touch").value);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			HttpClient.DefaultProxy = proxy;
			server.Stop();
		}
	}

	[Fact]
	public void LanServerStartsAndAClientOnThisMachineConnects()
	{
		// Its port taken, the server does not start and says nothing of having started.
		TcpListener taken = new TcpListener(IPAddress.Any, 25000);
		taken.Start();
		try
		{
			Host.LoadScene("Hub");
			Play("lan 127.0.0.1", "wait 0.1");
		}
		finally { taken.Stop(); }
		Assert.Equal(0, Logged("LAN: server started"));

		NewStart();
		Host.LoadScene("Hub");
		Play("lan 127.0.0.1", "wait 0.5");
		Assert.Equal(new[] { "LAN: server started", "NoNetworkServer: Server Initialized", "NoNetworkServer: Player Connected",
			"NoNetworkClient: Connected To Server", "LAN: client connected" },
			Host.Log.Where(l => l.StartsWith("LAN") || l.StartsWith("NoNetwork")));
	}

	[Fact]
	public void MeshToolsBuildInTheEditorAndAnswerTheirQueries()
	{
		// The Tools scene's plane, built by its own Start: a 4 x 3 grid of 2-unit quads; column 3 lies at x = 6 on every row.
		Host.LoadScene("Tools");
		Play("wait 0.1");
		NoMeshPlane plane = Host.Find("Plane").GetComponent<NoMeshPlane>();
		Assert.Equal(12, plane.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		Assert.Equal(36, plane.mesh.triangles.Length);
		Assert.Equal(6f, plane.GetColumnX(3));
		Assert.Equal(7, NoMeshPlane.GetVertIndex(1, 3, 4));
		plane.SetUVScaleOneToOne();
		Assert.Equal(new Vector2(1f, 0f), plane.uvs[11]);

		// The Tools scene's birail: 5 rows along the rails, 3 columns across, UVs 0..1, facing up.
		Play("gizmos");
		Mesh birail = Host.Find("Birail").GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(15, birail.vertexCount);
		Assert.Equal(new Vector2(0.5f, 0.25f), birail.uv[4]);
		Assert.Equal(new Vector3(0f, 0f, 5f), birail.vertices[4]);
		Assert.All(birail.normals, n => Assert.Equal(Vector3.up, n));
		// With 40 rows the last row's distance rounds just past the rails' length: it still ends the rails.
		Host.Find("Birail").GetComponent<NoMeshBirail>().mRows = 40;
		Play("menu Birail NoMeshBirail Build");
		birail = Host.Find("Birail").GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(20f, birail.vertices[birail.vertexCount - 1].z, 3);

		// A track: the rail rebuilt with 41 rows, the smooth collider Init'ed and queried, the line measured
		// again, the visual's UVs centred on the line and its tiling set.
		Host.LoadScene("Oval");
		GameObject col = Host.Find("Track/Col");
		NoMeshRail rail = col.GetComponent<NoMeshRail>();
		rail.mRows = 41;
		TrackLine line = Host.Find("Track/TrackLine").GetComponent<TrackLine>();
		foreach( TrackLine.Point p in line.mPoints )
			p.mU = 0.6f;
		Play("menu Track/Col NoMeshRail Build", "menu Track/Col NoMeshSmoothCollider Init", "gizmos", "menu Track TrackVis Save");
		Mesh track = col.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(41 * rail.mColums, track.vertexCount);
		NoMeshSmoothCollider smooth = col.GetComponent<NoMeshSmoothCollider>();
		NoMeshSmoothCollider.SurfaceInfoRequest info = new NoMeshSmoothCollider.SurfaceInfoRequest { mInUV = new Vector2(0.5f, 0.25f) };
		smooth.GetSurfaceInfo(ref info);
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, TrackScene.kRadius), info.mOutPos) < 0.1f);
		Assert.True(Vector3.Distance(Vector3.up, info.mOutUp) < 1e-3f);
		// The centre of a strip's front and back edges: on the centre circle, a row (a 40th of the loop) apart.
		NoMeshSmoothCollider.QuadStripInfoRequest strip = new NoMeshSmoothCollider.QuadStripInfoRequest { mInTriangle = 0, mInFrontU = 0.5f };
		smooth.GetQuadStripInfo(ref strip);
		Assert.Equal(TrackScene.kRadius, strip.mOutFrontUPos.magnitude, 1);
		Assert.Equal(TrackScene.kRadius, strip.mOutBackUPos.magnitude, 1);
		Assert.Equal(TrackScene.kLength / 40f, Vector3.Distance(strip.mOutFrontUPos, strip.mOutBackUPos), 0);
		Assert.Equal(TrackScene.kLength, line.mDistance, 0);
		Assert.Equal(0.4f, track.uv[rail.mColums / 2].x, 4);
		// One texture repeat per 100 units along the whole line, which now runs at U 0.6.
		Assert.Equal(2f * Mathf.PI * line.GetCenterPos(0.25f).magnitude / 100f, Host.Find("Track/Vis").GetComponent<MeshRenderer>().sharedMaterial.GetTextureScale("_MainTex").y, 0.01f);
	}

	[Fact]
	public void UtilCallsGiveTheirDocumentedResults()
	{
		Assert.Equal("3.14", NoUtil.GetFloatString(3.14159f, 2));
		Assert.Equal("3", NoUtil.GetFloatString(3.14159f, 0));
		Assert.Equal("1,234,567", NoUtil.GetCommaSeparatedValue("1234567"));
		Assert.Equal(0.5f, NoUtil.GetArea2DTriangle(Vector2.zero, new Vector2(1f, 0f), new Vector2(0f, 1f)));
		Assert.Equal(new Vector3(1f, 0f, 0f), NoUtil.GetCollisionVelocity(0f, 0f, 1f, 1f, new Vector3(2f, 0f, 0f), Vector3.zero));
		Assert.Equal(Vector3.zero, NoUtil.GetCollisionVelocity(1f, 1f, 1f, 1f, new Vector3(2f, 0f, 0f), Vector3.zero));
		Assert.Equal(6.67f, NoUtil.GetOrthoCamSizeForConstantWidth(16f / 9f, 5f, 4f / 3f), 2);
		Assert.Equal(new[] { "1st", "2nd", "3rd", "11th" }, new[] { 1, 2, 3, 11 }.Select(NoUtil.GetPlaceString));
		Assert.Equal(new Vector3(0f, 0f, 3f), NoUtil.GetPointAlongLine(new[] { Vector3.zero, new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 4f) }, 3f));
		Assert.Equal(Enumerable.Range(0, 5), NoUtil.GetRandomIndexes(5).OrderBy(i => i));
		Assert.Equal(1, NoUtil.GetSide(Vector3.forward, Vector3.zero, Vector3.right, Vector3.up));
		NoUtilTime time = NoUtilTime.GetTime(NoUtilTime.GetFloat(new NoUtilTime(1, 2, 3, 4, 5, 6)));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { time.mHours, time.mMinutes, time.mSeconds, time.mTenths, time.mHundredths, time.mThousandths });
		// A stamp cropped at the texture's right edge keeps its own rows: stamp pixel 3 (row 1) lands at texture (2, 1).
		Color[] texture = new Color[8];
		Color[] stamp = Enumerable.Range(0, 6).Select(i => new Color(i, 0f, 0f, 1f)).ToArray();
		NoUtil.StampTextureColors(ref texture, 4, 2, ref stamp, 3, 2, 2, 0);
		Assert.Equal(new[] { 0f, 1f, 3f, 4f }, new[] { texture[2].r, texture[3].r, texture[6].r, texture[7].r });
		// The angle from a transform off the origin to one straight above it: 90 degrees.
		Transform from = new GameObject("From").transform, to = new GameObject("To").transform;
		from.position = new Vector3(10f, 0f, 0f);
		to.position = new Vector3(10f, 5f, 0f);
		Assert.Equal(90f, NoUtil.GetAngleBetweenTwoPoints(from, to), 3);
	}

	[Fact]
	public void CarExplosionShowsItselfAndPlaysItsParticlesAndTheSound()
	{
		Host.LoadScene("Tools");
		Play("menu Car/Explosion CarExplosion PlayExplosion");
		GameObject explosion = Host.Find("Car/Explosion");
		Assert.True(explosion.activeSelf);
		Assert.True(explosion.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(NoSound.sInstance.GetAudioSource("Explosion").isPlaying);
	}
}
