/*
 * Shows one leaderboard for the current level: the top entries and the player's own row, both
 * filled in when MyGoogle calls back by method name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RankManager : MonoBehaviour {
	public Image imgUser;
	public Text txtUserRank;
	public Text txtUserName;
	public Text txtUserScore;

	public Image[] imgRanker;
	public Text[] txtRankerRank;
	public Text[] txtRankerName;
	public Text[] txtRankerScore;

	void Start () {
		string id = MyConst.GOOGLE_LEADERBOARD_LEVELS[DataManager.miCurrentLevel];
		// Two requests on the same board id. The method-name strings must match GetGoogleRanking
		// and GetUserScore below.
		MyGoogle.Instance.GetRankTen(id, gameObject, "GetGoogleRanking");
		MyGoogle.Instance.GetRankTen(id, gameObject, "GetUserScore");
	}

	void GetGoogleRanking () {
		// Each ranker array needs at least rankTop.Count entries, or indexing throws.
		for(int i=0; i<MyGoogle.Instance.rankTop.Count; i++) {
			// The rect takes the lower-left 64×64 pixels, so each profile texture must be at least
			// that large.
			imgRanker[i].sprite = Sprite.Create(MyGoogle.Instance.rankTop[i].image, new Rect(0f, 0f, 64, 64), new Vector2(0.5f,0.5f));
			txtRankerRank[i].text = MyGoogle.Instance.rankTop[i].rank + "위";
			txtRankerName[i].text = MyGoogle.Instance.rankTop[i].name.ToString();
			txtRankerScore[i].text = MyGoogle.Instance.rankTop[i].score + "점";
		}
	}

	void GetUserScore () {
		imgUser.sprite = Sprite.Create(MyGoogle.Instance.rankUser.image, new Rect(0f, 0f, 64, 64), new Vector2(0.5f,0.5f));
		txtUserRank.text = MyGoogle.Instance.rankUser.rank + "위";
		txtUserName.text = MyGoogle.Instance.rankUser.name;
		txtUserScore.text = MyGoogle.Instance.rankUser.score + "점";
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Menu) || Input.GetKeyDown (KeyCode.Escape)) {
			SceneManager.LoadScene ("Common");
		}
	}

	public void BtnMain () {
		SceneManager.LoadScene("Common");
	}

	public void BtnGame() {
	}
}
