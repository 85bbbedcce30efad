//TSequenceReceiver.cs
//ターゲットのメソッドを実行する
//--------------------------------------

using UnityEngine;

/// <summary>
/// Static entry points that each pick one sort key and rerun the shared sort-and-filter pass. Every
/// method writes its key into TSequenceAndFilter.se_SequenceType and then calls
/// TSequenceAndFilter.SequenceAndFilter(true), so the pass reads the key that was just set. The
/// class holds no state, and its methods need no instance even though it derives from
/// MonoBehaviour.
/// </summary>
public class TSequenceReceiver : MonoBehaviour
{	
	//-------------------------------------------------------------
	/// <summary>
	/// 時間並べ替え
	/// </summary>
	public static void SequenceTime()
	{
		// The key must be assigned before the call below. Swapping the two lines would run the
		// pass with the previously selected key.
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// レア並べ替え
	/// </summary>
	public static void SequenceRare()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.RARE;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 属性並べ替え
	/// </summary>
	public static void SequenceProperty()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.PROPERTY;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 種族並べ替え
	/// </summary>
	public static void SequenceRace()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.RACE;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 生命力並べ替え
	/// </summary>
	public static void SequenceLife()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.LIFE;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// チカラ並べ替え
	/// </summary>
	public static void SequencePower()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.POWER;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 研磨力並べ替え
	/// </summary>
	public static void SequenceSymbol()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.SYMBOL;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 速さ並べ替え
	/// </summary>
	public static void SequenceSpeed()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.SPEED;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 強化経験値
	/// </summary>
	public static void SequenceStrengthens()
	{
		// Method names and keys do not all match: SequenceStrengthens sets STRENGTHEN,
		// SortAdventurer sets ADVENTURER, and LastLogin sets LAST_LOGIN.
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.STRENGTHEN;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 進化経験値
	/// </summary>
	public static void SequenceEvolution()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.EVOLUTION;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 技開花
	/// </summary>
	public static void SequenceSkillLiberation()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.SKILL_LIBERATION;	
		TSequenceAndFilter.SequenceAndFilter(true);
	}

	/// <summary>
	/// フレンド
	/// </summary>
	public static void SortFriend()
	{
		// Friend, adventurer and preset sorts use the same single call as the stat sorts, and only
		// the key tells them apart here.
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.FRIEND;
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	/// <summary>
	/// 冒険者
	/// </summary>
	public static void SortAdventurer()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.ADVENTURER;
		TSequenceAndFilter.SequenceAndFilter(true);
	}

	/// <summary>
	/// プリセット
	/// </summary>
	public static void SortPreset()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.PRESET;
		TSequenceAndFilter.SequenceAndFilter(true);
	}

	/// <summary>
	/// ログイン並べ替え
	/// </summary>
	public static void LastLogin()
	{
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.LAST_LOGIN;
		// A pass runs on every call, even when the key already held LAST_LOGIN.
		TSequenceAndFilter.SequenceAndFilter(true);
	}
}
