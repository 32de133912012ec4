/*
 * Holds system messages keyed by display area and returns each area's message list or message
 * count.
 */
using System.Collections;
using Models;
using System.Collections.Generic;


public class SystemMessageContainer
{
    public Dictionary<int, SystemMessageModel> Messages = new Dictionary<int, SystemMessageModel>();

    public SystemMessageContainer()
    {
    }

    public void LoadData(ArrayList data)
    {
        Messages.Clear();

        foreach (Hashtable hashTable in data)
        {
            SystemMessageModel model = new SystemMessageModel();
            model.LoadData(hashTable);

            // Dictionary.Add throws when two loaded messages share a disp_area, so at most one
            // model per area is kept.
            Messages.Add(model.disp_area, model);
        }
    }

    public List<string> GetMessage(SystemMessageModel.DISP_AREA disp)
    {
        // An area with no model gives null here and 0 from GetMessageCount.
        if(Messages.ContainsKey((int)disp))
        {
            return Messages[(int)disp].message_list;
        }

        return null;
    }

    public int GetMessageCount(SystemMessageModel.DISP_AREA disp)
    {
        if(Messages.ContainsKey((int)disp))
        {
            return Messages[(int)disp].message_list.Count;
        }

        return 0;
    }
}
