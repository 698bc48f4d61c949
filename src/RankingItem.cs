/*
 * Fills one leaderboard row, finding its child Text and Image objects by name the first time they
 * are needed. A null role gives a placeholder row. When a zero-based place is passed for the main
 * role, places 1 to 3 show a medal sprite loaded from Resources and lower places show the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingItem : MonoBehaviour
{
    Text itemName;
    Text itemScore;

    Image playerRankingImage;
    Text playerRankingText;

    /// <summary>
    /// A ranking of -1 means there is no place to show; the place part runs only when the role is
    /// the main role.
    /// </summary>
    public void showItem(Role role, int ranking = -1)
    {
        if (itemName == null)
        {
            itemName = transform.Find("name").GetComponent<Text>();
            itemScore = transform.Find("score").GetComponent<Text>();
        }

        if (ranking != -1  && GameManage.Instance.MainRole.Equals(role) )
        {
            if (playerRankingImage == null)
            {
                playerRankingImage = transform.Find("rankingImage").GetComponent<Image>();
                playerRankingText = transform.Find("rankingText").GetComponent<Text>();
            }
            // Converts the place to 1-based. Index 0 loads "UI/Ranking/no_1", while index 4
            // becomes 5, hides the image and shows the text "5".
            ranking++;
            playerRankingImage.gameObject.SetActive(ranking < 4);
            playerRankingText.gameObject.SetActive(ranking > 3);
            if (ranking < 4) {
                playerRankingImage.sprite = Resources.Load<Sprite>(string.Format("UI/Ranking/no_{0:d}", ranking));
                playerRankingImage.SetNativeSize();
            }
            playerRankingText.text = ranking + string.Empty;     
        }

        if (role == null)
        {
            itemName.text = "------";
            itemScore.text = "0";
            // The rank visuals are hidden only if this row has ever looked them up.
            if (playerRankingImage != null)
            {
                playerRankingImage.gameObject.SetActive(false);
                playerRankingText.gameObject.SetActive(false);
            }
        }
        else
        {
            itemName.text = role.roleData.name;
            itemScore.text = role.getScore() + string.Empty;    
        }
    }
}
