using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void BootShowsTitleWritesStartingDataAndPlaysTitleMusic()
	{
		GameHost.Boot();
		Assert.StartsWith("== TopScene", GameHost.View());
		Assert.True(PlayerDataManager.LoadStageResult(1).Unlock);
		Assert.False(PlayerDataManager.LoadStageResult(2).Unlock);
		Assert.Equal(5, PlayerDataManager.LoadSupportItemData().Count);
		Assert.Equal(10, StageDataManager.NumberStage);
		Assert.Contains(SoundName.BGM_TOP, Host.Played);
		Assert.True(SoundManager.Instance.IsUseBGM && SoundManager.Instance.IsUseSE);
	}
}
