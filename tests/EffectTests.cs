using System.Collections.Generic;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void AnimateLightIntensityScalesItsStartByTheCurveOverNormalizedTime()
    {
        var animate = new GameObject("Lamp").AddComponent<AnimateLightIntensity>();
        (animate._light, animate.duration) = (animate.gameObject.AddComponent<Light>(), 2);
        animate._light.intensity = 2;
        animate.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f));
        Engine.Run(1);
        Assert.Equal(2 * (1 - 0.5f * 0.49f), animate._light.intensity, 3);
        Engine.Run(2);
        Assert.Equal(1, animate._light.intensity, 3);
    }

    [Fact]
    public void WaverKeepsItsLightAndPlaceNearTheirStartWhileBothChange()
    {
        var lamp = Child(new GameObject("Holder"), new Vector3(1, 2, 3));
        lamp.SetActive(false);
        var light = lamp.AddComponent<Light>();
        light.intensity = 2;
        lamp.AddComponent<Waver>();
        lamp.SetActive(true);
        var seen = new HashSet<(float, Vector3)>();
        for (var i = 0; i < 50; i++)
        {
            Engine.Step();
            Assert.InRange(light.intensity, 1.5f, 2.5f);
            Near(new Vector3(1, 2, 3), lamp.transform.localPosition, 0.05f);
            seen.Add((light.intensity, lamp.transform.localPosition));
        }
        Assert.True(seen.Count > 40);
    }

    [Fact]
    public void BasicsMovesBothCubesByTheOffsetAndBackForEver()
    {
        var basics = new GameObject("Basics").AddComponent<Basics>();
        (basics.cubeA, basics.cubeB) = (new GameObject("A").transform, new GameObject("B").transform);
        basics.cubeB.position = Vector3.right;
        for (var second = 0; second < 3; second++)
        {
            Engine.Run(1);
            Near(new Vector3(-2, 2, 0), basics.cubeA.position);
            Near(new Vector3(-1, 2, 0), basics.cubeB.position);
            Engine.Run(1);
            Near(Vector3.zero, basics.cubeA.position);
            Near(Vector3.right, basics.cubeB.position);
        }
    }

    [Fact]
    public void SequencesMovesTurnsAndScalesTheTargetThenPlaysItBackward()
    {
        var target = new GameObject("Target").transform;
        new GameObject("Sequences").AddComponent<Sequences>().target = target;
        Engine.Run(1);
        Assert.Equal(2, target.position.y, 2);
        Assert.Equal(135, target.eulerAngles.y, 0);
        Engine.Run(1);
        Near(new Vector3(4, 2, 0), target.position);
        Assert.Equal(0.2f, target.localScale.y, 2);
        Engine.Run(6);
        Near(Vector3.zero, target.position);
        Near(Vector3.one, target.localScale);
        Assert.Equal(0, target.eulerAngles.y, 1);
    }

    // Each visible character's quad stays within 5% scale and 0.25 degrees of its laid-out place, plus
    // the script's fixed offset of one unit on every axis from each of its two matrices.
    [Fact]
    public void VertexShakeBJittersTheCharactersAroundTheirPlacesWithoutBuildingUp()
    {
        var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        text.gameObject.AddComponent<VertexShakeB>();
        text.text = "Hi\nyou";
        var (info, previous) = (text.textInfo, new Vector3[0]);
        for (var tick = 0; tick < 20; tick++)
        {
            Engine.Run(0.1f);
            var shaken = info.meshInfo[0].mesh.vertices;
            Assert.NotEqual(previous, shaken);
            foreach (var v in info.characterInfo.Where(c => c.isVisible).SelectMany(c => Enumerable.Range(c.vertexIndex, 4)))
            {
                Near(info.meshInfo[0].vertices[v] + Vector3.one * 2, shaken[v], 0.06f);
            }
            previous = shaken.ToArray();
        }
    }
}
