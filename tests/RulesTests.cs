using Xunit;

public class RulesTests
{
	[Fact]
	public void ChapterCountdownIsFormattedInSecondsMinutesOrHours()
	{
		NotificationLogic logic = new UnityEngine.GameObject("ZenvirixCMS").AddComponent<NotificationLogic>();
		Assert.Equal("45 s", logic.GetFormatedTime(45));
		Assert.Equal("02:05 min", logic.GetFormatedTime(125));
		Assert.Equal("2:01 h", logic.GetFormatedTime(7260));
	}
}
