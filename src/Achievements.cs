public class Achievements {
    private int id;
    public Achievements(int pId, string pGooglePlayId, int pThresholdValue) {
        // Progress is read from saved player data only here; later changes go through the public
        // setter and are not written back by this class.
        currentValue = PlayerInfo.Instance.getAchievementValue(pId);
		thresholdValue = pThresholdValue;
		id = pId;
		googlePlayId = pGooglePlayId;
    }

    public int currentValue {get;set;}
    public int thresholdValue { get; private set; }
	public string googlePlayId { get; private set; }

	//need to check this when user does an achievement action to see if he just achieved something
	public bool isAchieved()
	{
		// Reaching the threshold exactly counts as achieved.
		if(currentValue >= thresholdValue)
			return true;
		else
			return false;
	}

	public int getId()
	{
		return id;
	}
}
