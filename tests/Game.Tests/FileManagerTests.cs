using System.IO;
using UnityEngine;
using Xunit;

public class FileManagerTests
{
	[Fact]
	public void SavedLevelLoadsBackWithItsGridWallsItemsAndStars ()
	{
		string folder = Path.Combine(Path.GetTempPath(), "levels-" + System.Guid.NewGuid().ToString("N")) + "/";
		ConfigurationManager.UserCreatedLevelDirectory = folder;
		try
		{
			LevelData level = new LevelData { id = "7", name = "Saved", width = 2, height = 1, stars = new[] { 4, 6, 9 } };
			level.roomData = new ArrayMap<RoomData>(2, 1);
			for (int x = 0; x < 2; x++)
			{
				level.roomData[x, 0] = new RoomData { pos = new RoomPos(x, 0) };
			}
			level.roomData[0, 0].rightWallData.type = WallData.Type.Door;
			level.roomData[0, 0].rightWallData.id = 3;
			level.roomData[1, 0].itemData.Add(new ItemData { type = ItemData.Type.Exit, offsetX = 0.25f });

			FileManager.SaveFile(folder + "Saved", level);
			LevelData loaded = (LevelData)FileManager.LoadFile(folder + "Saved.bytes");

			Assert.Equal("Saved", loaded.name);
			Assert.Equal(new[] { 4, 6, 9 }, loaded.stars);
			Assert.Equal(2, loaded.roomData.GetWidth());
			Assert.Equal(1, loaded.roomData[1, 0].pos.col);
			Assert.Equal(WallData.Type.Door, loaded.roomData[0, 0].rightWallData.type);
			Assert.Equal(3, loaded.roomData[0, 0].rightWallData.id);
			Assert.Equal(ItemData.Type.Exit, loaded.roomData[1, 0].itemData[0].type);
			Assert.Equal(0.25f, loaded.roomData[1, 0].itemData[0].offsetX);
		}
		finally
		{
			ConfigurationManager.UserCreatedLevelDirectory = "UserCreatedLevels/";
			Directory.Delete(folder, true);
		}
	}
}
