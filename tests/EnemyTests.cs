using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : SceneTest
{
    static T Enemy<T>(Vector3 position) where T : EnemyAI
    {
        var body = Body(position);
        body.gameObject.AddComponent<AudioSource>();
        Child(body.gameObject, Vector3.zero);
        return body.gameObject.AddComponent<T>();
    }

    [Fact]
    public void DisabledEnemyWaitsUntilItEntersAnEnemyTriggerer()
    {
        Box(Vector3.zero, 2, true).AddComponent<EnemyTriggerer>();
        var turtle = Enemy<TurtleAI>(new Vector3(0, 0, 5));
        turtle.enabled = false;
        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, turtle.GetComponent<Rigidbody>().velocity);
        turtle.transform.position = Vector3.zero;
        Engine.Run(0.06f);
        Near(new Vector3(0, 2, 3), turtle.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void AsteroidDriftsFlatAndEasesBackUnderItsSpeedLimit()
    {
        var body = Enemy<AsteroidAI>(Vector3.zero).GetComponent<Rigidbody>();
        Engine.Run(0.1f);
        Assert.True(body.velocity.y == 0 && body.velocity.magnitude <= 2 && Math.Abs(body.angularVelocity.y) <= 2);
        body.velocity = new Vector3(10, 0, 0);
        Engine.Run(0.1f);
        Assert.True(body.velocity.magnitude > 2);
        Engine.Run(0.4f);
        Assert.True(body.velocity.magnitude <= 2);
    }

    [Fact]
    public void BadShipTurnsThenDashesForward()
    {
        var body = Enemy<BadShipAI>(Vector3.zero).GetComponent<Rigidbody>();
        Engine.Run(1.4f);
        Assert.Equal(Vector3.zero, body.velocity);
        Engine.Run(0.2f);
        Near(body.transform.forward * 4, body.velocity);
        Assert.NotEqual(Vector3.forward, body.transform.forward);
    }

    [Fact]
    public void BlobTurnsHopsSquashesItsModelAndPlaysItsSound()
    {
        Ground();
        var blob = Enemy<BlobMovement>(new Vector3(0, 0.5f, 0));
        blob.GetComponent<Rigidbody>().useGravity = true;
        blob.sound = new AudioClip("squelch");
        var model = blob.transform.GetChild(0);
        Engine.Run(1.06f);
        Assert.True(blob.transform.position.y > 0.55f);
        var squash = 0f;
        for (var i = 0; i < 25; i++)
        {
            Engine.Step();
            squash = Math.Max(squash, Math.Abs(model.localScale.y - 1));
        }
        Assert.InRange(squash, 0.005f, 0.03f);
        Assert.Equal(blob.sound, blob.GetComponent<AudioSource>().oneShots.Single().clip);
        Assert.Equal(1, model.localScale.y, 4);
    }

    [Fact]
    public void CrabFacesThePlayerHopsSidewaysAndIdlesWithoutOne()
    {
        var player = Player(new Vector3(5, 0, 0));
        var crab = Enemy<CrabMovement>(Vector3.zero);
        var body = crab.GetComponent<Rigidbody>();
        Engine.Run(0.3f);
        Near(Vector3.right, crab.transform.forward);
        Assert.True(Math.Abs(body.velocity.z) > 1.9f && body.velocity.y > 0.9f);
        Object.Destroy(player);
        body.velocity = Vector3.zero;
        Engine.Run(1);
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void EyeFacesThePlayerKeepsItsDistanceAndFiresEachCycle()
    {
        var player = Player(new Vector3(0, 0, 10));
        var eye = Enemy<EyeAI>(Vector3.zero);
        eye.laserBeamPrefab = Beam();
        var body = eye.GetComponent<Rigidbody>();
        Engine.Step();
        Assert.Equal(2, body.velocity.z, 3);
        player.transform.position = eye.transform.position + Vector3.forward * 2;
        body.velocity = Vector3.zero;
        for (var i = 0; i < 100 && body.velocity.sqrMagnitude == 0; i++)
        {
            Engine.Step();
        }
        Near(Vector3.forward, eye.transform.forward);
        Assert.Equal(-2, body.velocity.z, 3);
        Near(Vector3.forward * 10, Object.FindObjectsOfType<LaserImpact>().Single().GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void MimicHopsTowardThePlayerWhileItsLidJumpsAndComesBack()
    {
        var player = Player(new Vector3(0, 0, 5));
        var mimic = Enemy<MimicAI>(Vector3.zero);
        mimic.lid = mimic.transform.GetChild(0);
        mimic.lid.localPosition = new Vector3(0, 0.5f, 0);
        Engine.Run(0.3f);
        Near(new Vector3(0, 2, 1), mimic.GetComponent<Rigidbody>().velocity);
        Object.Destroy(player);
        Engine.Run(0.24f);
        Assert.True(mimic.lid.localPosition.y > 0.9f);
        Engine.Run(0.4f);
        Near(new Vector3(0, 0.5f, 0), mimic.lid.localPosition);
    }

    [Fact]
    public void TurtleHopsForwardAndTurnsFortyFiveDegrees()
    {
        var turtle = Enemy<TurtleAI>(Vector3.zero);
        turtle.transform.rotation = Quaternion.Euler(0, 0, 30);
        Engine.Run(0.1f);
        Near(new Vector3(-1, 1.73f, 3), turtle.GetComponent<Rigidbody>().velocity);
        Engine.Run(0.4f);
        // 45 or, having turned the other way, 315.
        Assert.Equal(135, Math.Abs(turtle.transform.eulerAngles.y - 180), 0);
    }

    [Fact]
    public void ShootFireballsFiresForwardEveryCooldown()
    {
        var spawner = new GameObject("Spawner").AddComponent<ShootFireballs>();
        spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
        spawner.fireballPrefab = Beam();
        Engine.Run(0.46f);
        Assert.Empty(Object.FindObjectsOfType<LaserImpact>());
        Engine.Run(0.06f);
        Near(new Vector3(3, 0, 0), Object.FindObjectsOfType<LaserImpact>().Single().GetComponent<Rigidbody>().velocity);
        Engine.Run(0.5f);
        Assert.Equal(2, Object.FindObjectsOfType<LaserImpact>().Length);
    }

    [Fact]
    public void FairyHoversFollowTrailsAndJumpStretchScalesByItsSpringBody()
    {
        var player = Player(Vector3.up * 2).transform;
        player.rotation = Quaternion.Euler(0, 90, 0);
        var fairy = new GameObject("Fairy").AddComponent<FairyAI>();
        (fairy.player, fairy.transform.position) = (player, new Vector3(5, 2, 0));
        var camera = new GameObject("Camera").AddComponent<Follow>();
        (camera.target, camera.transform.position) = (player, new Vector3(0, 5, 0));
        var model = new GameObject("Model");
        model.transform.localScale = Vector3.one * 2;
        model.SetActive(false);
        model.AddComponent<JumpStretch>().springBody = player;
        model.SetActive(true);
        player.position = new Vector3(0, 3, 0);
        Engine.Run(3);
        // Two units from the player, height above it, facing it.
        Assert.Equal(2, (fairy.transform.position - player.position).magnitude, 1);
        Assert.Equal(4.5f, fairy.transform.position.y, 2);
        Assert.True(fairy.transform.forward.x < -0.9f);
        Near(new Vector3(1, 3, 0), camera.transform.position, 0.05f);
        Near(new Vector3(2, 3, 2), model.transform.localScale);
    }
}
