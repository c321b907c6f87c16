using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MetaTests : GameRun
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void J16_explore()
    {
        Start();
        SceneManager.LoadScene("Selection");
        Engine.RunSeconds(1);
        albumController album = Live<albumController>();
        Assert.NotNull(album);
    }
}
