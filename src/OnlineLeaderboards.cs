using UnityEngine;

public class OnlineLeaderboards : BaseManage<OnlineLeaderboards> {

    public OnlineLeaderboards()
    {
    }

    public void showLeaderboard()
    {

    }

    public void reportScore(int score)
    {

    }
}
