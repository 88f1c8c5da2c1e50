using System.Collections.Generic;
using cfg.Gm;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Data of the GM tools: the commands the player's GM level may use by category, the history of
/// sent commands (kept in PlayerPrefs), the GM item and pet store lists from the item and pet
/// tables, the pet effect names and the index given to fake players.
/// </summary>
public class GmManager : Manager<GmManager>
{
    private const string COMMANDS_KEY = "GmCommonds";

    /// <summary>
    /// Commands sent so far, oldest first.
    /// </summary>
    public List<string> GmCommonds;

    /// <summary>
    /// Usable commands by GmMainConfig.Type; filled by InitGMCommandConfig.
    /// </summary>
    public Dictionary<int, List<GmCommandConfig>> Dic_GmCommond;

    public List<string> GMStoreItemTypeNames;
    public Dictionary<int, List<GMStoryItem>> GMStoreItemDatas;
    public List<string> GMPetStoreTypeNames;
    public Dictionary<int, List<GMPetStoryItem>> GMPetStoreDatas;
    public List<string> GMPetEffectMaterialsName;

    /// <summary>
    /// Next objindex for a fake player made by the GM tools; far above the server's indexes.
    /// </summary>
    public int GenRocketIndex = 1000000;

    /// <summary>
    /// Objindex of the NPC the player last talked to.
    /// </summary>
    public int lastLookNpcIndex;

    protected override void OnInit()
    {
        base.OnInit();
        GmCommonds = new List<string>();
        string saved = PlayerPrefs.GetString(COMMANDS_KEY, "");
        if (!string.IsNullOrEmpty(saved))
        {
            GmCommonds = JsonConvert.DeserializeObject<List<string>>(saved) ?? new List<string>();
        }
        Dic_GmCommond = new Dictionary<int, List<GmCommandConfig>>();
        GMStoreItemTypeNames = new List<string>();
        GMStoreItemDatas = new Dictionary<int, List<GMStoryItem>>();
        GMPetStoreTypeNames = new List<string>();
        GMPetStoreDatas = new Dictionary<int, List<GMPetStoryItem>>();
        GMPetEffectMaterialsName = new List<string>();
        InitStores();
        foreach (GmPetEffectConfig config in Manager<cfg.ConfigManager>.Instance.GetTbGmPetEffectConfig().DataList)
        {
            GMPetEffectMaterialsName.Add(config.Name);
        }
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        GmCommonds = null;
        Dic_GmCommond = null;
        GMStoreItemTypeNames = null;
        GMStoreItemDatas = null;
        GMPetStoreTypeNames = null;
        GMPetStoreDatas = null;
        GMPetEffectMaterialsName = null;
    }

    /// <summary>
    /// Groups the shown commands that the current character's GM level allows by category.
    /// </summary>
    public void InitGMCommandConfig()
    {
        Dic_GmCommond.Clear();
        int gmLevel = PlayerDataHolder.playerData.gmMode;
        foreach (GmCommandConfig config in Manager<cfg.ConfigManager>.Instance.GetTbGmCommandConfig().DataList)
        {
            if (!config.Isshow || config.Level > gmLevel)
            {
                continue;
            }
            if (!Dic_GmCommond.TryGetValue(config.Type, out List<GmCommandConfig> list))
            {
                list = new List<GmCommandConfig>();
                Dic_GmCommond.Add(config.Type, list);
            }
            list.Add(config);
        }
    }

    /// <summary>
    /// The GM item store lists every item by item type; the pet store every pet by tribe.
    /// </summary>
    private void InitStores()
    {
        cfg.ConfigManager config = Manager<cfg.ConfigManager>.Instance;
        Dictionary<int, int> typeIndexes = new Dictionary<int, int>();
        foreach (var type in config.GetTbItemTypeConfig().DataList)
        {
            typeIndexes[type.Type] = GMStoreItemTypeNames.Count;
            GMStoreItemDatas[GMStoreItemTypeNames.Count] = new List<GMStoryItem>();
            GMStoreItemTypeNames.Add(type.Name);
        }
        foreach (var item in config.GetTbItemConfig().DataList)
        {
            if (typeIndexes.TryGetValue(item.Type, out int index))
            {
                GMStoreItemDatas[index].Add(new GMStoryItem() { SecretName = item.Secretname, Id = item.Id, ImageNumber = item.Imagenumber, Type = item.Type });
            }
        }
        for (int i = 0; i < 10; i++)
        {
            GMPetStoreTypeNames.Add(Manager<PetManager>.Instance.GetTribe(i));
            GMPetStoreDatas[i] = new List<GMPetStoryItem>();
        }
        foreach (var pet in config.GetTbCommEnemyBaseConfig().DataList)
        {
            if (GMPetStoreDatas.TryGetValue(pet.ETTRIBE, out List<GMPetStoryItem> list))
            {
                list.Add(new GMPetStoryItem() { Name = pet.ETNAME, Id = pet.ETTEMPNO, ImageNumber = pet.ETIMGNUMBER, Type = pet.ETTRIBE });
            }
        }
    }

    public void SaveCommands()
    {
        PlayerPrefs.SetString(COMMANDS_KEY, JsonConvert.SerializeObject(GmCommonds));
        PlayerPrefs.Save();
    }
}
