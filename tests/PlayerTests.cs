/*
 * These tests build small scenes from the SceneTest helpers and advance time with Engine.Run and
 * Engine.Step. They cover the player vehicle, laser gun, laser beam, health, voxel explosion, cube
 * pool, timed death and player-damage components. Assertions read velocities, enabled flags,
 * spawned LaserImpact objects and the one-shot sounds recorded on audio sources. Sounds are
 * checked as (clip, number) pairs against shared clips such as Hurt.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Shared by every test so that recorded one-shots can be compared with the clip Health was
    /// given.
    /// </summary>
    static readonly AudioClip Hurt = new("hurt");

    /// <summary>
    /// Builds a gravity-affected one-unit body with its collider centre raised half a unit. It gets
    /// 10 points of Health, a LaserGun on a child one unit forward, and PlayerMovement.
    /// </summary>
    static Rigidbody Vehicle(Vector3 position)
    {
        var body = Body(position);
        (body.useGravity, body.GetComponent<BoxCollider>().center) = (true, new Vector3(0, 0.5f, 0));
        var health = body.gameObject.AddComponent<Health>();
        (health.maxHealth, health.hurtSound) = (10, Hurt);
        Child(body.gameObject, Vector3.forward).AddComponent<LaserGun>();
        // The mask 1 << 8 selects layer 8, which is the layer Ground() and the wall box in the
        // hurt test use.
        body.gameObject.AddComponent<PlayerMovement>().levelLayer = 1 << 8;
        return body;
    }

    [Fact]
    public void PlayerDrivesAndTurnsWithItsGunsOnOnlyWhileGrounded()
    {
        Ground();
        var body = Vehicle(Vector3.zero);
        var gun = body.GetComponentsInChildren<LaserGun>().Single();
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        // Both axes are held at 1 for half a second on the ground, so forward speed and yaw spin
        // should each pass 0.4 while the gun is enabled.
        Engine.Run(0.5f);
        Assert.True(Vector3.Dot(body.velocity, body.transform.forward) > 0.4f && body.angularVelocity.y > 0.4f && gun.enabled);
        // The ground box spans y from -20 to 0, so at y = 5 the vehicle is airborne.
        body.position = new Vector3(0, 5, 0);
        var (velocity, spin) = (body.velocity, body.angularVelocity.y);
        Engine.Run(0.1f);
        Assert.False(gun.enabled);
        // After 0.1 s in the air, the z velocity must be exactly unchanged and the yaw spin must
        // have dropped.
        Assert.True(body.velocity.z == velocity.z && body.angularVelocity.y < spin);
    }

    [Fact]
    public void PlayerIsHurtByAHardHitOnALevelWallButNotByLandingOrASoftHit()
    {
        var speaker = Speaker();
        Ground();
        var body = Vehicle(new Vector3(0, 1, 0));
        // One second lets the vehicle, dropped from y = 1, settle on the ground, so that landing
        // is covered by the first empty check.
        Engine.Run(1);
        // The vehicle spans z -0.5 to 0.5 and the wall spans 1 to 2, so at 0.5 units per second
        // the vehicle reaches the wall with a soft touch.
        Box(new Vector3(0, 0.5f, 1.5f)).layer = 8;
        body.velocity = new Vector3(0, 0, 0.5f);
        Engine.Run(0.5f);
        Assert.Empty(speaker.oneShots);
        // Moving back one unit leaves a 1.5-unit run-up, so the second approach at 5 units per
        // second is a hard hit and should record exactly one hurt sound.
        body.position -= Vector3.forward;
        body.velocity = new Vector3(0, 0, 5);
        Engine.Run(0.5f);
        Assert.Equal((Hurt, 0.01f), speaker.oneShots.Single());
    }

    [Fact]
    public void LaserGunFiresForwardOncePerCoolDownAndNotWhileDisabled()
    {
        var ship = new GameObject("Ship");
        // The gun's sound is read from the AudioSource on the parent ship.
        var audio = ship.AddComponent<AudioSource>();
        var gun = Child(ship, Vector3.zero).AddComponent<LaserGun>();
        (gun.laserBeamPrefab, gun.sound) = (Beam(), new AudioClip("laser"));
        // A 90-degree yaw turns forward into +x, hence the expected beam velocity of (10, 0, 0).
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(0.6f);
        Input.SetAxis("Fire1", 1);
        Engine.Step();
        Near(new Vector3(10, 0, 0), Object.FindObjectsOfType<LaserImpact>().Single().GetComponent<Rigidbody>().velocity);
        // After the first shot, 0.46 s still leaves one beam and 0.06 s more brings a second, so
        // the cool-down ends between those times.
        Engine.Run(0.46f);
        Assert.Single(Object.FindObjectsOfType<LaserImpact>());
        Engine.Run(0.06f);
        // With the gun disabled, a whole second of held fire must add no third beam.
        gun.enabled = false;
        Engine.Run(1);
        Assert.Equal(2, Object.FindObjectsOfType<LaserImpact>().Length);
        Assert.Equal(new[] { gun.sound, gun.sound }, audio.oneShots.Select(s => s.clip));
    }

    [Fact]
    public void LaserBeamPassesItsProgenitorThenDamagesPushesAndHides()
    {
        var speaker = Speaker();
        // The friend, tagged Player, sits in the beam's path at z = 2, and the assertions require
        // it to stay unmoved.
        var friend = Body(new Vector3(0, 0, 2));
        friend.gameObject.tag = "Player";
        var enemy = Body(new Vector3(0, 0, 4));
        var health = enemy.gameObject.AddComponent<Health>();
        (health.maxHealth, health.hurtSound) = (2, Hurt);
        var beam = Object.Instantiate(Beam(), Vector3.zero, Quaternion.identity);
        (beam.velocity, beam.GetComponent<LaserImpact>().destructionDelay) = (new Vector3(0, 0, 10), 0.1f);
        // At 10 units per second the beam reaches the enemy at z = 4 in well under 50 steps; the
        // loop stops at the first recorded sound.
        for (var i = 0; i < 50 && speaker.oneShots.Count == 0; i++)
        {
            Engine.Step();
        }
        Assert.Equal((Hurt, 0.01f), speaker.oneShots.Single());
        Assert.True(enemy.velocity.z > 0.2f && friend.velocity.sqrMagnitude == 0);
        // Right after the hit, the beam still exists but has lost its collider; it is gone once
        // its 0.1 s destructionDelay has run.
        Assert.True(beam && beam.GetComponent<Collider>() == null);
        Engine.Run(0.1f);
        Assert.False(beam);
    }

    [Fact]
    public void HealthHurtsTintsRegeneratesSmokesAndAtZeroBreaksIntoPoolCubesFlungOutward()
    {
        var speaker = Speaker();
        Pool(4);
        var health = Textured(Color.white).AddComponent<Health>();
        var smoke = health.gameObject.AddComponent<ParticleSystem>();
        (health.maxHealth, health.regenerationRate, health.hurtSound, health.deathSound, health.smoke) = (4, 1, Hurt, new AudioClip("death"), smoke);
        // One step runs the components' startup before the first damage.
        Engine.Step();
        health.Damage(2);
        Assert.Equal((Hurt, 0.02f), speaker.oneShots.Single());
        var material = health.GetComponent<MeshRenderer>().material;
        Assert.Equal(Color.red, material.color);
        Engine.Step();
        // After one step of regeneration the red tint is already fading, with green back to 0.04.
        Assert.Equal(0.04f, material.color.g, 3);
        // Regeneration of 1 per second over one 0.02 s step lifts health from 2 to 2.02. With
        // maxHealth 4 that gives a smoke rate of (1 - 2.02 / 4) * 50, which is 24.75.
        Assert.Equal((1 - 2.02f / 4) * 50, smoke.emission.rateOverTime.constant, 3);
        // Three seconds refill health to 4, so the smoke stops and the tint returns to white.
        Engine.Run(3);
        Assert.Equal(0, smoke.emission.rateOverTime.constant, 3);
        Assert.Equal(Color.white, material.color);
        // Damage of 4 takes health to zero; the object is destroyed and the death sound is the
        // last one recorded.
        health.Damage(4);
        Engine.Step();
        Assert.False(health.gameObject);
        Assert.Equal((health.deathSound, 0.01f), speaker.oneShots.Last());
        var cube = Object.FindObjectsOfType<Rigidbody>().Single();
        // A positive dot product between the cube's velocity and its position means the cube moves
        // away from the origin.
        Assert.True(Vector3.Dot(cube.velocity, cube.position) > 1);
    }

    [Fact]
    public void VoxelExploderMakesPoolCubesAtVoxelCentresColouredFromTheTextureAndThePoolReusesTheOldest()
    {
        var pool = Pool(8);
        Engine.Step();
        var color = new Color(0.2f, 0.4f, 0.6f);
        var cubes = new List<GameObject>();
        // A mesh scale of 4 makes the cube span -2 to 2 on each axis.
        VoxelExploder.Explode(Textured(color, 4), cubes);
        // Its triangles fall into 6 of the 2 x 2 x 2 cells of 2 units, whose centres are 1 off each axis.
        Assert.Equal(6, cubes.Count);
        Assert.All(cubes, c => Assert.Equal(3, c.transform.position.sqrMagnitude, 4));
        Engine.Step();
        var particles = new ParticleSystem.Particle[8];
        Assert.Equal(6, pool.cubeParticleSystem.GetParticles(particles));
        Assert.All(particles.Take(6), p => Assert.Equal((color, Vector3.one * 2), (p.startColor, p.startSize3D)));
        Assert.Equal(8, pool.transform.childCount);
        // The six explosion cubes plus these two calls use all 8 pooled cubes, so the next call
        // must hand back the oldest one, cubes[0].
        pool.GetCube(Vector3.one, color);
        pool.GetCube(Vector3.one, color);
        Assert.Same(cubes[0], pool.GetCube(Vector3.one, color));
        // The pool size is shrunk to 2, and after a step GetCube must still return a live object.
        pool.size = 2;
        Engine.Step();
        Assert.True(pool.GetCube(Vector3.one, color));
    }

    [Fact]
    public void TimedDeathDestroysItsObjectAfterItsTime()
    {
        var doomed = new GameObject("Doomed");
        doomed.AddComponent<TimedDeath>().time = 0.5f;
        // At 0.48 s the object is still alive and by 0.52 s it is gone, which brackets the 0.5 s
        // time.
        Engine.Run(0.48f);
        Assert.True(doomed);
        Engine.Run(0.04f);
        Assert.False(doomed);
    }

    [Fact]
    public void DamagePlayerHurtsOnlyThePlayerAndAtMostOncePerCoolDown()
    {
        var speaker = Speaker();
        var enemy = Body(Vector3.zero);
        enemy.isKinematic = true;
        enemy.gameObject.AddComponent<DamagePlayer>();
        // The player starts 0.2 units from the kinematic enemy, so each Bump at 5 units per second
        // makes contact within 0.1 s.
        var player = Body(new Vector3(0, 0, -1.2f));
        player.gameObject.tag = "Player";
        var health = player.gameObject.AddComponent<Health>();
        (health.maxHealth, health.hurtSound) = (10, Hurt);
        // Returns the running total of recorded sounds, not the count for this bump alone.
        int Bump(float wait)
        {
            Engine.Run(wait);
            player.velocity = new Vector3(0, 0, 5);
            Engine.Run(0.1f);
            return speaker.oneShots.Count;
        }
        // An immediate second bump adds no sound because of the cool-down, but one after a 0.5 s
        // wait hurts again.
        Assert.Equal((1, 1, 2), (Bump(0), Bump(0), Bump(0.5f)));
        // Once untagged, the body is not hurt even after the cool-down has passed.
        player.gameObject.tag = "Untagged";
        Assert.Equal(2, Bump(0.6f));
    }
}
