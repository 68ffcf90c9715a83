using UnityEngine;
using Xunit;

// World movers and weapons (job 13).
public class MoverTests : GameTest
{
	[Fact]
	public void TiltedBodyIsTurnedUprightWithoutBeingPushed()
	{
		GameObject body = null;
		Scene("BTC_Night_01", () =>
		{
			body = Make("Tower", new Vector3(5f, 0f, 0f), typeof(Rigidbody), typeof(KeepUprightScript));
			body.rigidbody.useGravity = false;
			body.transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
			body.GetComponent<KeepUprightScript>().m_UprightForce = 10f;
		});
		Frames(3);
		Assert.True(body.rigidbody.angularVelocity.z < -0.1f);
		Assert.True(body.rigidbody.velocity.magnitude < 1e-4f);
	}
}
