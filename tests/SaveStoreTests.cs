/*
 * Round-trips LanvoTia.PlayerPrefs through its file, in a new folder for each test. FreshFolder
 * points Application.persistentDataPath at that folder. FreshLoad touches the store from a
 * subfolder and then switches back, so that later reads come from the written file. The tests
 * check plain and encrypted contents and a damaged file.
 */
using System;
using System.IO;
using Xunit;
using UnityEngine;
using PlayerPrefs = LanvoTia.PlayerPrefs;

/// <summary>
/// The collection keeps these tests, which change static path and store state, from running in
/// parallel with each other.
/// </summary>
[Collection("SaveStore")]
public class SaveStoreTests {

	static string FreshFolder() {
		string dir = Session.NewSaveFolder();
		Application.persistentDataPath = dir;
		return dir;
	}

	static void FreshLoad(string dir) {
		Application.persistentDataPath = Path.Combine(dir, "elsewhere");
		PlayerPrefs.HasKey("x");
		Application.persistentDataPath = dir;
	}

	[Fact]
	public void ValuesSurviveFlushAndFreshLoad() {
		string dir = FreshFolder();
		PlayerPrefs.EnableEncryption(false);
		PlayerPrefs.SetInt("Coins", 42);
		PlayerPrefs.SetFloat("Volume", 0.25f);
		// Tab, backslash and newline in a value must survive writing and reading.
		PlayerPrefs.SetString("SelectedHero", "Hero_2\tx\\y\n");
		PlayerPrefs.Flush();
		FreshLoad(dir);
		Assert.Equal(42, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));
		Assert.Equal("Hero_2\tx\\y\n", PlayerPrefs.GetString("SelectedHero"));
		Assert.Equal(7, PlayerPrefs.GetInt("Missing", 7));
		Assert.False(PlayerPrefs.wasCorrupt);
	}

	[Fact]
	public void EncryptedFileHidesValuesAndReadsBackWithEncryptionOff() {
		string dir = FreshFolder();
		PlayerPrefs.EnableEncryption(true);
		PlayerPrefs.SetString("SelectedTransport", "Transport_3");
		PlayerPrefs.SetInt("Coins", 1234);
		PlayerPrefs.Flush();
		// Encrypted, the file shows neither keys nor values, yet after encryption is turned off
		// the fresh load still reads them.
		string text = File.ReadAllText(Path.Combine(dir, PlayerPrefs.fileName));
		Assert.DoesNotContain("Transport_3", text);
		Assert.DoesNotContain("Coins", text);
		Assert.DoesNotContain("1234", text);
		PlayerPrefs.EnableEncryption(false);
		FreshLoad(dir);
		Assert.Equal("Transport_3", PlayerPrefs.GetString("SelectedTransport"));
		Assert.Equal(1234, PlayerPrefs.GetInt("Coins"));
		Assert.False(PlayerPrefs.wasCorrupt);
	}

	[Fact]
	public void DamagedFileIsCorruptAndStartsEmpty() {
		string dir = FreshFolder();
		PlayerPrefs.EnableEncryption(true);
		PlayerPrefs.SetInt("Coins", 5);
		PlayerPrefs.Flush();
		string file = Path.Combine(dir, PlayerPrefs.fileName);
		// Keeps the first 30 characters and appends junk; loading then marks the store corrupt and
		// starts empty.
		File.WriteAllText(file, File.ReadAllText(file).Substring(0, 30) + "garbled");
		FreshLoad(dir);
		Assert.True(PlayerPrefs.wasCorrupt);
		Assert.False(PlayerPrefs.HasKey("Coins"));
		// Clears the flag and encryption for the tests that follow.
		PlayerPrefs.wasCorrupt = false;
		PlayerPrefs.EnableEncryption(false);
	}
}
