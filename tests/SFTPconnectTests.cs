/*
 * Integration tests that run SFTPconnect against a live SFTP server at localhost:2222. xUnit
 * builds a new instance for each test, so the constructor opens a client and seeds a fresh
 * directory with one XML file, which the test then reads, lists or moves.
 */
using System;
using Renci.SshNet;
using Renci.SshNet.Common;
using Xunit;

public class SFTPconnectTests
{
    readonly SFTPconnect.SFTPconnect sftp = new SFTPconnect.SFTPconnect();
    readonly SftpClient client;
    /// <summary>
    /// The GUID keeps each test's directory separate from the others.
    /// </summary>
    readonly string dir = "t" + Guid.NewGuid().ToString("N") + "/";

    SftpClient Open() => sftp.OpenSFTPConnection("localhost", 2222, "sftptest", "sftptest");

    public SFTPconnectTests()
    {
        client = Open();
        client.CreateDirectory(dir);
        // The DOCTYPE names a DTD that does not exist, yet loading is expected to succeed.
        client.WriteAllText(dir + "a.xml", "<!DOCTYPE a SYSTEM \"none.dtd\"><a><b>1</b></a>");
    }

    [Fact]
    public void OpenSFTPConnection()
    {
        Assert.True(client.IsConnected);
        // The same SFTPconnect is expected to return the identical cached client.
        Assert.Same(client, Open());
        client.Disconnect();
        Assert.True(Open().IsConnected);
        // A fresh SFTPconnect has no cached client to return in place of the failed login.
        Assert.Throws<SshAuthenticationException>(() => new SFTPconnect.SFTPconnect().OpenSFTPConnection("localhost", 2222, "sftptest", "wrong"));
    }

    [Fact]
    public void GetDirectories() => Assert.Contains("a.xml", sftp.GetDirectories(client, dir));

    [Fact]
    public void DownloadFileAndLoadXMLfile() =>
        Assert.Equal("1", sftp.LoadXMLfile(sftp.DownloadFile(client, dir + "a.xml")).SelectSingleNode("/a/b").InnerText);

    [Fact]
    public void MoveFile()
    {
        client.WriteAllText(dir + "c.xml", "");
        sftp.MoveFile(client, dir + "a.xml", dir + "b.xml", false);
        // True lets the move replace the existing c.xml.
        sftp.MoveFile(client, dir + "b.xml", dir + "c.xml", true);
        Assert.False(client.Exists(dir + "a.xml") || client.Exists(dir + "b.xml"));
        Assert.Contains("<a>", client.ReadAllText(dir + "c.xml"));
        // a.xml was already moved away, so the source is missing.
        Assert.Throws<SftpPathNotFoundException>(() => sftp.MoveFile(client, dir + "a.xml", dir + "d.xml", false));
    }
}
