/*
 * Tests Distributor outside a product: a helper builds a GameObject with a given number of child
 * centers, and each fact asks it to place some of them and then reads their local positions and
 * active flags. The asserts show that a width layout moves centers along z and a depth layout
 * along x, that millimetres become metres, and that centers past the count are hidden.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the Scene collection, so xUnit does not run these facts alongside the other scene tests.
/// </summary>
[Collection("Scene")]
public class DistributorTests : System.IDisposable
{
    public void Dispose()
    {
        // xUnit disposes the class after each fact, so the player loop is quit after every one.
        PlayerLoop.Quit();
    }

    static Distributor Create(ProjectController.Directions direction, int centers)
    {
        Distributor distributor = new GameObject("Leds").AddComponent<Distributor>();
        distributor.direction = direction;
        distributor.Centers = new Transform[centers];
        for (int i = 0; i < centers; i++)
        {
            distributor.Centers[i] = new GameObject("Led" + i).transform;
            // Passing worldPositionStays false keeps each center's local position at zero under
            // the distributor.
            distributor.Centers[i].SetParent(distributor.transform, false);
        }
        return distributor;
    }

    [Fact]
    public void SpreadsItsCentersAlongTheWidthAndHidesTheRest()
    {
        Distributor distributor = Create(ProjectController.Directions.Width, 5);

        int[] ends = distributor.GetOffsets(3, 1000, out int count);

        Assert.Equal(3, count);
        // Three centers 1000 apart: the ends are 1000 and 3000, and center 1 sits at 2 m.
        Assert.Equal(new[] { 1000, 3000 }, ends);
        Assert.Equal(2f, distributor.Centers[1].localPosition.z, 3);
        Assert.True(distributor.Centers[2].gameObject.activeSelf);
        Assert.False(distributor.Centers[3].gameObject.activeSelf);
    }

    [Fact]
    public void WithAFirstCenterCountsFromTheOffsetAlongTheDepth()
    {
        Distributor distributor = Create(ProjectController.Directions.Depth, 4);
        distributor.useFirst = true;

        distributor.Set(2, 500, 200);

        // With useFirst, the first center sits at the offset and each next one a step further:
        // 200, 700 and 1200 mm, so a count of 2 shows three centers.
        Assert.Equal(0.2f, distributor.Centers[0].localPosition.x, 3);
        Assert.Equal(0.7f, distributor.Centers[1].localPosition.x, 3);
        Assert.Equal(1.2f, distributor.Centers[2].localPosition.x, 3);
        Assert.False(distributor.Centers[3].gameObject.activeSelf);
    }
}
