/// <summary>
/// Shows the player's race position on one SpriteText as an ordinal label such as 1st or 12th, or
/// as any given text, and can hide it. SetRanking maps a number to its label and SetRankingText
/// writes raw text; both rebuild the mesh afterwards. GetInstance finds one instance in the scene
/// on first call and caches it statically, logging and returning null if there is none;
/// OnApplicationQuit clears that cache.
/// </summary>
[System.Serializable]
public class RankingDisplayManager : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	private static RankingDisplayManager instance;
	
	public SpriteText rankingDigit;

	public virtual void  SetRanking( int value  )
	{
		
		// Zero gets a fixed marker text rather than an ordinal.
		if ( ( 0 == value ) )
		{
			this.rankingDigit.Text = "0??";
		}
		else
		{
			if ( ( 1 == value ) )
			{
				this.rankingDigit.Text = "1st";
			}
			else
			{
				if ( ( 2 == value ) )
				{
					this.rankingDigit.Text = "2nd";
				}
				else
				{
					if ( ( 3 == value ) )
					{
						this.rankingDigit.Text = "3rd";
					}
					else
					{
						if ( ( 4 == value ) )
						{
							this.rankingDigit.Text = "4th";
						}
						else
						{
							if ( ( 5 == value ) )
							{
								this.rankingDigit.Text = "5th";
							}
							else
							{
								if ( ( 6 == value ) )
								{
									this.rankingDigit.Text = "6th";
								}
								else
								{
									if ( ( 7 == value ) )
									{
										this.rankingDigit.Text = "7th";
									}
									else
									{
										if ( ( 8 == value ) )
										{
											this.rankingDigit.Text = "8th";
										}
										else
										{
											if ( ( 9 == value ) )
											{
												this.rankingDigit.Text = "9th";
											}
											else
											{
												if ( ( 10 == value ) )
												{
													this.rankingDigit.Text = "10th";
												}
												else
												{
													if ( ( 11 == value ) )
													{
														this.rankingDigit.Text = "11th";
													}
													else
													{
														if ( ( 12 == value ) )
														{
															this.rankingDigit.Text = "12th";
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Runs for every value, including ones above 12 or below 0. Those values match no branch
		// and change no text, so SetRanking(13) after SetRanking(4) still shows 4th.
		this.rankingDigit.UpdateMesh();
	}
	
	
	public virtual void  SetRankingText( System.String val  )
	{
		// Used for labels the number mapping cannot produce; the string is shown unchanged.
		this.rankingDigit.Text = val;
		this.rankingDigit.UpdateMesh();
	}
	
	
	public virtual void  ToggleDisplay( bool value  )
	{
		this.rankingDigit.gameObject.active = value;
	}
	
	public static  RankingDisplayManager GetInstance()
	{
		if ( null == RankingDisplayManager.instance  )
		{
			RankingDisplayManager.instance = ( ( RankingDisplayManager )( UnityEngine.Object.FindObjectOfType( typeof(RankingDisplayManager ) ) ) );
			if ( null == RankingDisplayManager.instance  )
			{
				UnityEngine.Debug.Log( "Could not locate a RankingDisplayManager object. You have to have exactly one instance in the scene." );
			}
		}
		return RankingDisplayManager.instance;
	}
	
	
	public virtual void  OnApplicationQuit()
	{
		RankingDisplayManager.instance = null;
	}
	
	
}
