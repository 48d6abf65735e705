using UnityEngine;
using System.IO;

public class EventManageSave : EventBase
{
    public enum Types { reset, load, save, delete}
    public Types type;
    public override void Trigger()
    {
        switch (type)
        {
            case Types.reset:
                SaveManager.instance.ResetCurrentSave();
                break;
            case Types.save:
                SaveManager.instance.Save();
                break;
            case Types.load:
                SaveManager.instance.Load();
                break;
            case Types.delete:
                // Delete removes only the first save file, not the in-memory save.
                File.Delete(Application.persistentDataPath + "/playerInfo0.dat");
                break;
        }
        NextInLine();
    }
}
