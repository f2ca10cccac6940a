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
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try
		{
			Host.LoadScene("Splash");
			Play("data jetski.xml Season int");
			Assert.Equal(1, Logged("Warning: NoLoadData: failed to load a propper xml"));
			Assert.Equal(0, NoStats.Instance().GetIntStat("Season").value);

			// The next start of the player gets the data, saved; a second start does not fetch it again.
			Host.Reset();
			Example.ExampleGame.Register();
			body = "<data><Season>3</Season></data>";
			Host.LoadScene("Splash");
			Play("data jetski.xml Season bogus", "data jetski.xml Season int", "data jetski.xml Season int");
			Assert.Equal(3, NoStats.Instance().GetIntStat("Season").value);
			Assert.Equal(3, PlayerPrefs.GetInt("Season"));
			Assert.Equal(2, requests);
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
			server.Stop();
		}
	}

	[Fact]
	public void LanServerStartsAndAClientOnThisMachineConnects()
	{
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
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 150f), info.mOutPos) < 0.1f);
		Assert.True(Vector3.Distance(Vector3.up, info.mOutUp) < 1e-3f);
		// The centre of a strip's front and back edges: on the centre circle, a row (a 40th of the loop) apart.
		NoMeshSmoothCollider.QuadStripInfoRequest strip = new NoMeshSmoothCollider.QuadStripInfoRequest { mInTriangle = 0, mInFrontU = 0.5f };
		smooth.GetQuadStripInfo(ref strip);
		Assert.Equal(150f, strip.mOutFrountUPos.magnitude, 1);
		Assert.Equal(150f, strip.mOutBackUPos.magnitude, 1);
		Assert.Equal(2f * Mathf.PI * 150f / 40f, Vector3.Distance(strip.mOutFrountUPos, strip.mOutBackUPos), 0);
		Assert.Equal(2f * Mathf.PI * 150f, line.mDistance, 0);
		Assert.Equal(0.4f, track.uv[rail.mColums / 2].x, 4);
		// One texture repeat per 100 units along the line (its first 99 hundredths), which now runs at U 0.6.
		Assert.Equal(2f * Mathf.PI * line.GetCenterPos(0.25f).magnitude * 0.99f / 100f, Host.Find("Track/Vis").GetComponent<MeshRenderer>().sharedMaterial.GetTextureScale("_MainTex").y, 1);
	}

	[Fact]
	public void UtilCallsGiveTheirDocumentedResults()
	{
		Assert.Equal("3.14", NoUtil.GetFloatString(3.14159f, 2));
		Assert.Equal("3", NoUtil.GetFloatString(3.14159f, 0));
		Assert.Equal("1,234,567", NoUtil.GetComaSeperatedValue("1234567"));
		Assert.Equal(0.5f, NoUtil.GetArea2DTriangle(Vector2.zero, new Vector2(1f, 0f), new Vector2(0f, 1f)));
		Assert.Equal(new Vector3(1f, 0f, 0f), NoUtil.GetCollisionVelocity(0f, 0f, 1f, 1f, new Vector3(2f, 0f, 0f), Vector3.zero));
		Assert.Equal(Vector3.zero, NoUtil.GetCollisionVelocity(1f, 1f, 1f, 1f, new Vector3(2f, 0f, 0f), Vector3.zero));
		Assert.Equal(6.67f, NoUtil.GetOrthoCamSizeForConstantWidth(16f / 9f, 5f, 4f / 3f), 2);
		Assert.Equal(new[] { "1st", "2nd", "3rd", "11th" }, new[] { 1, 2, 3, 11 }.Select(NoUtil.GetPlaceString));
		Assert.Equal(new Vector3(0f, 0f, 3f), NoUtil.GetPointAlongLine(new[] { Vector3.zero, new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 4f) }, 3f));
		Assert.Equal(Enumerable.Range(0, 5), NoUtil.GetRandomIndexes(5).OrderBy(i => i));
		Assert.Equal(1, NoUtil.GetSide(Vector3.forward, Vector3.zero, Vector3.right, Vector3.up));
		NoUtilTime time = NoUtilTime.GetTime(NoUtilTime.GetFloat(new NoUtilTime(1, 2, 3, 4, 5, 6)));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { time.mHours, time.mMinutes, time.mSeconds, time.mTenths, time.mHundreths, time.mThousanths });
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
