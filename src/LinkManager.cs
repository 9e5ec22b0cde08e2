using UnityEngine;

public class LinkManager : MonoBehaviour 
{

	public string MoreGamesLink;
	public string LogoLink;
	
	
  /// <summary>
  /// Opens the configured link in the platform's browser.
  /// </summary>
  public void ClickedMoreGames()
	{
		//Link for When the More Games Button is Clicked
		Application.OpenURL ( MoreGamesLink);
		
	}	
	
	public void ClickedLogo()
	{
		//Link for When the Logo is Clicked
		Application.OpenURL ( LogoLink);
		
	}
	
	   public void ClickedAd()
	{
	}

}
