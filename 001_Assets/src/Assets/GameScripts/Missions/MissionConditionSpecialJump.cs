/*
 * Counts scored jumps whose combo reaches type. The condition becomes valid and unsubscribes after
 * amount such jumps. The jump name in the text comes from TextManager by type.
 */
using UnityEngine;

/// <summary>
/// used for :
/// * 3 wall jumps
/// * perform a super bounce
/// * perform a parkour jump
/// </summary>
public class MissionConditionSpecialJump : MissionCondition
{
	/// <summary>
	/// the type (combo of the jump
	/// </summary>
	public int type;
	public int amount;
	
    private int _currentAmount;
    
    #region implemented abstract members of MissionCondition
    public override void StartChecking()
	{
		_currentAmount = 0;
		isValid = false;
		
		EventManager.onAddScore += OnAddScore;
	}

    public override void StopChecking()
	{
		EventManager.onAddScore -= OnAddScore;
	}
    public override string GetText(bool showStatus)
	{
        string text = amount<=1  ?
            "perform a \""+ Singleton<TextManager>.inst.GetJumpName(type) +"\"" :
        	"do "+ amount + "x a \""+ Singleton<TextManager>.inst.GetJumpName(type)+"\"";

        if (showStatus && amount > 1)
        {
            text += MissionCondition.ColorPrefix + "["+ (amount - _currentAmount)+" jumps to go][-]";
        }

        return text;
	}
	#endregion
		
	private void OnAddScore(int score, int combo, ScoreType scoreType)
	{
		// Uses greater-or-equal, so a higher combo also counts. With type 3, a jump scored at
		// combo 4 increases the count.
		if (scoreType == ScoreType.Jump && combo >= type)
		{
            _currentAmount ++;
            
            if (_currentAmount >= amount)
            {
                isValid = true;
                StopChecking();
            }
		}
	}
}
