/*
 * Tests that EncryptedPlayerPrefs reads back each type and guards values with a checksum: a value
 * written straight to PlayerPrefs reads as the default and no longer counts as present.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PrefsTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so each one starts from a reset World.
	/// </summary>
	public PrefsTests() { World.Reset(); }

	[Fact]
	public void EachTypeReadsBack()
	{
		EncryptedPlayerPrefs.SetInt("i", 42);
		EncryptedPlayerPrefs.SetFloat("f", 1.5f);
		EncryptedPlayerPrefs.SetString("s", "text");
		Assert.Equal(42, EncryptedPlayerPrefs.GetInt("i"));
		Assert.Equal(1.5f, EncryptedPlayerPrefs.GetFloat("f"));
		Assert.Equal("text", EncryptedPlayerPrefs.GetString("s"));
		Assert.Equal(7, EncryptedPlayerPrefs.GetInt("missing", 7));
	}

	[Fact]
	public void ValueChangedBehindItsChecksumReadsAsDefault()
	{
		EncryptedPlayerPrefs.SetInt("highscore", 10);
		// Overwriting the raw value leaves its checksum stale, so Get returns the given default
		// and HasKey is false.
		PlayerPrefs.SetInt("highscore", 9999);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("highscore", 0));
		Assert.False(EncryptedPlayerPrefs.HasKey("highscore"));
		EncryptedPlayerPrefs.SetString("name", "a");
		PlayerPrefs.SetString("name", "b");
		Assert.Equal("none", EncryptedPlayerPrefs.GetString("name", "none"));
	}

	[Fact]
	public void HasKeyAndDeleteKey()
	{
		Assert.False(EncryptedPlayerPrefs.HasKey("k"));
		EncryptedPlayerPrefs.SetFloat("k", 2.25f);
		Assert.True(EncryptedPlayerPrefs.HasKey("k"));
		EncryptedPlayerPrefs.DeleteKey("k");
		Assert.False(EncryptedPlayerPrefs.HasKey("k"));
		// Deleting a key removes its "k_checksum" entry as well.
		Assert.False(PlayerPrefs.HasKey("k_checksum"));
	}
}
