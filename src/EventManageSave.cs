/*
 * Resets, saves or loads the current save through the save manager, or deletes the current slot's
 * file, and then continues the chain in every case.
 */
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
            // With saveFileIndex 2, the path ends in SaveSlot2.dat under the persistent data
            // folder; File.Delete does nothing if that file is absent.
            case Types.delete:
                // Delete removes the current slot's file, not the in-memory save.
                File.Delete(Application.persistentDataPath + "/SaveSlot" + SystemSaveSettings.instance.saveFileIndex + ".dat");
                break;
        }
        NextInLine();
    }
}
