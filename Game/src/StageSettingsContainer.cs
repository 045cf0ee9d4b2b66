/*
 * Holds one LevelPreferences CSV row as raw strings, mapped by column position from 0 for the id
 * to 19 for the stage title. StageSettings.Init later parses them. Columns past 19 are ignored,
 * and a short row leaves its later fields null.
 */
using ReadWriteCsv;

public class StageSettingsContainer
{
	public readonly string 	id;
	public readonly string 	episode;
	public readonly string 	stage;
	public readonly string 	type;
	public readonly string 	wavesPackName;
    public readonly string 	level;
    public readonly string 	condition;
	public readonly string 	conditionValue1;
	public readonly string 	conditionValue2;
	public readonly string 	conditionValue3;
	public readonly string 	conditionValue4;
	public readonly string 	firstStarAward;
	public readonly string 	secondStarAward;
	public readonly string 	thirdStarAward;
	public readonly string 	defaultAward;
	public readonly string 	questID;
	public readonly string 	title;
	public readonly string 	info;
	public readonly string 	iconName;
	public readonly string	stageTitle;

	public StageSettingsContainer(CsvRow data)
	{
		// Looping over the row's own cell count means a short row stops early instead of reading
		// past its end; the switch then places each cell by position.
		for (var i = 0; i < data.Count; i++) 
		{
			switch (i) {
			case 0:
				this.id						= data[i];
				break;
			case 1:
				this.episode				= data [i];
				break;
			case 2:
				this.stage 					= data [i];
				break;
			case 3:
				this.type 					= data [i];
				break;
			case 4:
				this.wavesPackName 			= data [i];
				break;
			case 5:
				this.level 					= data [i];
				break;
			case 6:
				this.condition 				= data [i];
				break;
			case 7:
				this.conditionValue1 		= data [i];
				break;
			case 8:
				this.conditionValue2 		= data [i];
				break;
			case 9:
				this.conditionValue3 		= data [i];
				break;
			case 10:
				this.conditionValue4 		= data [i];
				break;
			case 11:
				this.firstStarAward			= data [i];
				break;
			case 12:
				this.secondStarAward 		= data [i];
				break;
			case 13:
				this.thirdStarAward 		= data [i];
				break;
			case 14:
				this.defaultAward 			= data [i];
				break;
			case 15:
				this.questID 				= data[i];
				break;
			case 16:
				this.title 					= data[i];
				break;
			case 17:
				this.info 					= data [i];
				break;
			case 18:
				this.iconName 				= data [i];
				break;
			case 19:
				this.stageTitle				= data [i];
				break;
			}
		}
	}
}
