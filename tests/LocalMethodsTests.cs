/*
 * Tests LocalMethods through its answers. Most calls take an anonymous object of named inputs and
 * return JSON text with result, status and message fields, which Answer reads back. The plugin
 * send calls return their reply bare instead. Covered here are an AES round trip and wrong keys,
 * missing inputs, plugin replies and releases, process lookup and shared memory.
 */
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using QuaviVex;
using Xunit;

public class LocalMethodsTests
{
    private const int Exception = (int)ResultStatusEnum.Exception;
    private readonly LocalMethods methods = new LocalMethods();

    /// <summary>
    /// Parses the answer text as a JSON object and picks out one field.
    /// </summary>
    private static JToken Answer(object answer, string field) => JObject.Parse((string)answer)[field];

    [Fact]
    public async Task EncryptedFileDecryptsToTheOriginal()
    {
        var (plain, encrypted, decrypted) = (Path.GetTempFileName(), Path.GetTempFileName(), Path.GetTempFileName());
        // The text is 30 bytes, so its ciphertext fills two 16-byte blocks after padding.
        File.WriteAllText(plain, "a secret longer than one block");
        const string key = "0123456789abcdef";

        Assert.True((bool)Answer(await methods.AES_EncryptFile(new { sourceFile = plain, desFile = encrypted, key }), "result"));
        // Skip(16) drops the IV at the front of the encrypted file, so only the ciphertext is
        // compared with the plain bytes.
        Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted).Skip(16));
        Assert.Equal(0, (int)Answer(await methods.AES_DecryptFile(new { sourceFile = encrypted, desFile = decrypted, key }), "status"));
        Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(decrypted));

        // A wrong key passes the padding check about once in 256 tries, so one of three must fail it.
        var statuses = new List<int>();
        foreach (var wrongKey in new[] { "fedcba9876543210", "0000000000000000", "abcdefabcdefabcd" })
            statuses.Add((int)Answer(await methods.AES_DecryptFile(new { sourceFile = encrypted, desFile = decrypted, key = wrongKey }), "status"));
        Assert.Contains(Exception, statuses);

        await methods.AES_EncryptFile(new { sourceFile = plain, desFile = plain, key });
        Assert.Equal("a secret longer than one block", File.ReadAllText(plain));
    }

    [Fact]
    public async Task MissingFieldAnswersException()
    {
        // desFile is left out, so the answer should be an exception whose message names it.
        var answer = await methods.AES_EncryptFile(new { sourceFile = "a", key = "0123456789abcdef" });
        Assert.Equal(Exception, (int)Answer(answer, "status"));
        Assert.Contains("desFile", (string)Answer(answer, "message"));
        // Without inputs, ReleaseBuff still answers JSON with result false and status 1, while
        // SendMsg answers null.
        Assert.StartsWith("{\"result\":false,\"status\":1,", (string)await methods.ReleaseBuff(new { }));
        Assert.Null(await methods.SendMsg(new { }));
    }

    [Fact]
    public async Task PluginRepliesBareAndReleases()
    {
        Assert.Equal("one", await methods.SendMsg(new { szInfo = "one" }));
        Assert.Equal("two", await methods.SendMsg2(new { szInfo = "two" }));
        Assert.Equal("three", await methods.SendMsg3(new { szInfo = "three", szResultId = "id3" }));
        // The exact text of a successful release: result true, status 0 and an empty message, in
        // that field order.
        var ok = "{\"result\":true,\"status\":0,\"message\":\"\"}";
        Assert.Equal(ok, await methods.ReleaseBuff(new { szBuff = "one" }));
        Assert.Equal(ok, await methods.ReleaseBuff3(new { szId = "id3" }));
        Assert.Equal(ok, await methods.ReleaseConnecter());
    }

    [Fact]
    public async Task ProcessIsFoundByNameAndId()
    {
        // Starts a real sleep so that a process with that name exists, and expects it at
        // /usr/bin/sleep.
        using var sleep = Process.Start("sleep", "30");
        var pid = Answer(await methods.GetPIDByProcessName(new { processName = "sleep" }), "result");
        Assert.Equal("/usr/bin/sleep", (string)Answer(await methods.GetProcessPathByPID(new { pID = pid }), "result"));
        Assert.Equal("/usr/bin/sleep", (string)Answer(await methods.GetProcessPathByProcessName(new { processName = "sleep" }), "result"));
        sleep.Kill();

        Assert.Equal(Exception, (int)Answer(await methods.GetPIDByProcessName(new { processName = "no-such-process" }), "status"));
        Assert.Equal(Exception, (int)Answer(await methods.GetProcessPathByPID(new { pID = int.MaxValue }), "status"));
    }

    [Fact]
    public async Task SharedMemoryReadsBackWhatWasWritten()
    {
        // ü and ß each take two bytes, so these 5 characters are 7 UTF-8 bytes, which checks that
        // the stored length counts bytes.
        await methods.WriteSharedMemory("grüße");
        Assert.Equal("grüße", (string)Answer(methods.ReadSharedMemory(), "result"));
    }
}
