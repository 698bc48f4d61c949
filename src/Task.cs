/*
 * Holds ten task levels in a lazily loaded shared instance read from PlayerPrefsExtend under the
 * key "task". getTaskLv and setTaskLV map task numbers 1 to 10 onto the fields. Each set writes
 * the shared instance back under the same key.
 */
using UnityEngine;

public class Task
{

    private static Task _manage = null;

    public static Task Manage {
        get { 
            if (_manage == null) {
                _manage = PlayerPrefsExtend.GetValue<Task>("task");
            }
            return _manage; 
        }
    }

	/// <summary>
	/// Every level starts at -1000 until it is set or loaded.
	/// </summary>
	public int TaskOneLV = -1000;

	public int TaskTwoLV = -1000;

	public int TaskThreeLV = -1000;

	public int TaskFourLV = -1000;

	public int TaskFiveLV = -1000;

	public int TaskSixLV = -1000;

	public int TaskSevenLV = -1000;

	public int TaskEightLV = -1000;

	public int TaskNineLV = -1000;
	
	public int TaskTenLV = -1000;

    public Task()
    {
    }

	public int getTaskLv(int taskType)
	{
		// Task numbers outside 1 to 10 return 0, not the -1000 default.
		int lv = 0;
		switch (taskType) {
		case 1:
			lv = TaskOneLV;
			break;
		case 2:
			lv = TaskTwoLV;
			break;
		case 3:
			lv = TaskThreeLV;
			break;
		case 4:
			lv = TaskFourLV;
			break;
		case 5:
			lv = TaskFiveLV;
			break;
		case 6:
			lv = TaskSixLV;
			break;
		case 7:
			lv = TaskSevenLV;
			break;
		case 8:
			lv = TaskEightLV;
			break;
		case 9:
			lv = TaskNineLV;
			break;
		case 10:
			lv = TaskTenLV;
			break;
		}
		return lv;
	}

	public void setTaskLV(int taskType,int taskLV)
	{
		switch (taskType) {
		case 1:
			 TaskOneLV = taskLV;
			break;
		case 2:
			 TaskTwoLV = taskLV;
			break;
		case 3:
			 TaskThreeLV = taskLV;
			break;
		case 4:
			 TaskFourLV = taskLV;
			break;
		case 5:
			TaskFiveLV = taskLV;
			break;
		case 6:
			 TaskSixLV = taskLV;
			break;
		case 7:
			TaskSevenLV = taskLV;
			break;
		case 8:
			TaskEightLV = taskLV;
			break;
		case 9:
			 TaskNineLV = taskLV;
			break;
		case 10:
			TaskTenLV = taskLV;
			break;
		}
		// Saves _manage, the shared instance, even for an unknown taskType where no field changed.
		PlayerPrefsExtend.Save ("task",_manage);
	}

}
