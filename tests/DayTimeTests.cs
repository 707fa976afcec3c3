using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DayTimeTests : SceneTest
{
    readonly List<TcpListener> servers = new List<TcpListener>();

    // On the equator, the longitude whose mean solar time is now that hour.
    static float Longitude(double solarHour)
    {
        return (float)(((solarHour - DateTime.UtcNow.TimeOfDay.TotalHours) * 15 + 540) % 360 - 180);
    }

    static float Gap(Color a, Color b)
    {
        return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b);
    }

    // The scene with the GPS at that longitude, or without GPS; the position is in once the
    // service's answer, if any, has been read.
    DayTimeColorManager Load(string scene, float? longitude)
    {
        int seen = Output.Split("www ").Length;
        Host.Reset();
        if (longitude != null) Input.location.SetPosition(0f, longitude.Value);
        Player.LoadLevel(scene);
        Host.Wait(0.5f);
        for (DateTime end = DateTime.Now.AddSeconds(10); longitude == null && Output.Split("www ").Length == seen && DateTime.Now < end; )
        {
            System.Threading.Thread.Sleep(5);
            Host.Wait(Host.Step);
        }
        Host.Wait(Host.Step);
        return DayTimeColorManager.instance;
    }

    void Serve(string answer)
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        servers.Add(server);
        Task.Run(() => { try { LocationServer.Serve(server, answer); } catch (SocketException) { } catch (ObjectDisposedException) { } });
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
    }

    [Fact]
    public void TheGpsPositionChoosesDayOrNightTheirColoursAndTheMainMusic()
    {
        DayTimeColorManager day = Load("Ingame", Longitude(12));
        Assert.False(day.isNight);
        Assert.True(Gap(day.colorDay.sky, day.colorNow.sky) < 0.01f);
        Assert.Contains("audio play day", Output);
        DayTimeColorManager night = Load("Ingame", Longitude(0));
        Assert.True(night.isNight);
        Assert.True(Gap(night.colorNight.sky, night.colorNow.sky) < 0.01f);
        Assert.Contains("audio play night", Output);
        Assert.Contains("_Dark " + night.colorNow.buildingsDark, Host.Show("building1"));
        Assert.Equal(night.colorNow.sky, Camera.main.backgroundColor);
    }

    [Fact]
    public void NearSunriseOrSunsetTheSkyBlendsBetweenNightAndThatPalette()
    {
        bool morning = DateTime.UtcNow.Hour < 12;
        DayTimeColorManager d = Load("Story", Longitude(morning ? 5.5 : 18.5));
        Assert.True(d.isNight);
        ColorData target = morning ? d.colorSunsrise : d.colorSunset;
        Assert.InRange(new HSBColor(d.colorNow.sky).b, new HSBColor(d.colorNight.sky).b + 0.05f, new HSBColor(target.sky).b - 0.05f);
    }

    [Fact]
    public void WithoutGpsTheServicesPositionIsUsedAndAShortAnswerIgnored()
    {
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        try
        {
            Environment.SetEnvironmentVariable("http_proxy", null);
            DayTimeColorManager fallback = Load("Story", null);
            Assert.Contains("failed: no network", Output);
            bool night = fallback.isNight;
            Color sky = fallback.colorNow.sky;

            Serve("\"OK\",\"127.0.0.1\",\"ZZ\"");
            DayTimeColorManager shortAnswer = Load("Story", null);
            Assert.Contains("answered: \"OK\",\"127.0.0.1\",\"ZZ\"", Output);
            Assert.Equal(night, shortAnswer.isNight);
            Assert.True(Gap(sky, shortAnswer.colorNow.sky) < 0.01f);

            Serve(LocationServer.Answer("0", Longitude(night ? 12 : 0).ToString(CultureInfo.InvariantCulture)));
            Assert.Equal(!night, Load("Story", null).isNight);
        }
        finally
        {
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            servers.ForEach(s => s.Stop());
        }
    }
}
