/*
 * Loads binary configuration tables on demand and keeps each one cached for the rest of the
 * manager's life. Each typed getter first checks its field; if the field is empty it asks
 * loadConfigByte for the bytes and builds the table from a ByteBuf, and a null result is never
 * cached. loadConfigByte reads loose .bytes files when a marker file exists under
 * FileUtil.DataPath. Otherwise it reads a TextAsset from the asset bundle that OnInit references
 * and OnDestroy releases. TranslateText runs a translator over tables already cached, destroyTable
 * and Reset drop cached tables so they get rebuilt, and GetHeaddressFrameConfig keeps its own
 * index over the headdress frame table.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Bright.Serialization;
using UnityEngine;
using cfg;
using cfg.Task;
using cfg.Npc;
using cfg.Pet;
using cfg.Item;
using cfg.Gm;
using cfg.Player;
using cfg.Chat;
using cfg.Collection;
using cfg.Title;
using cfg.HpMpPool;
using cfg.Currency;
using cfg.Skill;
using cfg.Actor;
using cfg.Map;
using cfg.Message;
using cfg.Other;
using cfg.Acessory;
using cfg.Active;
using cfg.Trust;
using cfg.Family;

namespace cfg
{
    public class ConfigManager : Manager<ConfigManager>
    {
        /// <summary>
        /// Each protected field caches one loaded table. Null means either that the table has not
        /// been requested yet or that its last load returned no bytes. The matching getter fills
        /// the field, destroyTable clears all of these fields, Reset clears only some of them, and
        /// TranslateText visits only the fields that are not null.
        /// </summary>
        protected TbStudySkillConfig TbStudySkillConfig;
        protected TbSkillConfig TbSkillConfig;
        protected TbTechConfig TbTechConfig;
        protected TbAccessoryConfig TbAccessoryConfig;
        protected TbChatBoxConfig TbChatBoxConfig;
        protected TbCollectionConfig TbCollectionConfig;
        protected TbGmCommandConfig TbGmCommandConfig;
        protected TbGmMainConfig TbGmMainConfig;
        protected TbGmPetEffectConfig TbGmPetEffectConfig;
        protected TbGmHeaddressConfig TbGmHeaddressConfig;
        protected TbWarpConfig TbWarpConfig;
        protected TbWorldMapConfig TbWorldMapConfig;
        protected TbWorldMapInfoConfig TbWorldMapInfoConfig;
        protected TbMapInfoConfig TbMapInfoConfig;
        protected TbNpcMirrorConfig TbNpcMirrorConfig;
        protected TbPefectPetMatConfig TbPefectPetMatConfig;
        protected TbPetMatConfig TbPetMatConfig;
        protected TbSeConfig TbSeConfig;
        protected TbBgmConfig TbBgmConfig;
        protected TbMissionCheckConfig TbMissionCheckConfig;
        protected TbMissionInfoConfig TbMissionInfoConfig;
        protected TbMissionMainConfig TbMissionMainConfig;
        protected TbMissionMain2Config TbMissionMain2Config;
        protected TbMissionCodeConfig TbMissionCodeConfig;
        protected TbMissionStepInfoConfig TbMissionStepInfoConfig;
        protected TbRaceRelationshipConfig TbRaceRelationshipConfig;
        protected TbNamePreConfig TbNamePreConfig;
        protected TbNameMidConfig TbNameMidConfig;
        protected TbNameEndConfig TbNameEndConfig;
        protected TbHpMpPoolNoticeConfig TbHpMpPoolNoticeConfig;
        protected TbItemConfig TbItemConfig;
        protected TbItemTypeConfig TbItemTypeConfig;
        protected TbItemResourceConfig TbItemResourceConfig;
        protected TbCurrencyTypeConfig TbCurrencyTypeConfig;
        protected TbPetMutationHeloConfig TbPetMutationHeloConfig;
        protected TbFrameColorConfig TbFrameColorConfig;
        protected TbAnimatorMirrorConfig TbAnimatorMirrorConfig;
        protected TbChannelConfig TbChannelConfig;
        protected TbHaloConfig TbHaloConfig;
        protected TbAnimationOffectConfig TbAnimationOffectConfig;
        protected TbTitleBackgroundWidthConfig TbTitleBackgroundWidthConfig;
        protected TbMapBgmConfig TbMapBgmConfig;
        protected TbTrustBaseConfig TbTrustBaseConfig;
        protected TbTrustRandItemConfig TbTrustRandItemConfig;
        protected TbTrustRandPetConfig TbTrustRandPetConfig;
        protected TbTrustTaskNpcConfig TbTrustTaskNpcConfig;
        protected TbAreaBaseConfig TbAreaBaseConfig;
        protected TbHeaddressFrameConfig TbHeaddressFrameConfig;
        protected TbModelChangeFrameConfig TbModelChangeFrameConfig;
        protected TbRidePetSkinConfig TbRidePetSkinConfig;
        protected TbRoleHaloConfig TbRoleHaloConfig;
        protected TbRoleBankBaseConfig TbRoleBankBaseConfig;
        protected TbRoleBankNpcListConfig TbRoleBankNpcListConfig;
        protected TbAccountBankBaseConfig TbAccountBankBaseConfig;
        protected TbPetBookConfig TbPetBookConfig;
        protected TbRecipeBestItemConfig TbRecipeBestItemConfig;
        protected TbCommEnemyConfig TbCommEnemyConfig;
        protected TbEnemyTalkConfig TbEnemyTalkConfig;
        protected TbCommEnemyBaseConfig TbCommEnemyBaseConfig;
        protected TbEnemyGroupConfig TbEnemyGroupConfig;
        protected TbCommTechConfig TbCommTechConfig;
        protected TbCommSkillConfig TbCommSkillConfig;
        protected TbSkillExpConfig TbSkillExpConfig;
        protected TbSkillLvConfig TbSkillLvConfig;
        protected TbTechAreaConfig TbTechAreaConfig;
        protected TbJobsConfig TbJobsConfig;
        protected TbMsgConfig TbMsgConfig;
        protected TbNpcConfig TbNpcConfig;
        protected TbDungeonNpcConfig TbDungeonNpcConfig;
        protected TbBossNpcConfig TbBossNpcConfig;
        protected TbLuaNpcConfig TbLuaNpcConfig;
        protected TbEncountConfig TbEncountConfig;
        protected TbDungeonEncountConfig TbDungeonEncountConfig;
        protected TbCommonWarpConfig TbCommonWarpConfig;
        protected TbMapEffectConfig TbMapEffectConfig;
        protected TbDungeonConfig TbDungeonConfig;
        protected TbNewMapSetConfig TbNewMapSetConfig;
        protected TbTitleNameConfig TbTitleNameConfig;
        protected TbTitleConfig TbTitleConfig;
        protected TbExpConfig TbExpConfig;
        protected TbRechargeBaseConfig TbRechargeBaseConfig;
        protected TbRechargeConfig TbRechargeConfig;
        protected TbRechargeShopConfig TbRechargeShopConfig;
        protected TbPetResetPriceConfig TbPetResetPriceConfig;
        protected TbPetResetBaseConfig TbPetResetBaseConfig;
        protected TbPetResetRateConfig TbPetResetRateConfig;
        protected TbPetDamageConfig TbPetDamageConfig;
        protected TbPetAttributeBounsConfig TbPetAttributeBounsConfig;
        protected TbPetAdvAttrBaseConfig TbPetAdvAttrBaseConfig;
        protected TbPetAdvAttrAListConfig TbPetAdvAttrAListConfig;
        protected TbPetAdvAttrAPoolConfig TbPetAdvAttrAPoolConfig;
        protected TbPetPotentialBaseConfig TbPetPotentialBaseConfig;
        protected TbPetPotentialAttrConfig TbPetPotentialAttrConfig;
        protected TbVipCardConfig TbVipCardConfig;
        protected TbAdvVipCardConfig TbAdvVipCardConfig;
        protected TbNew7DayScoreAwardConfig TbNew7DayScoreAwardConfig;
        protected TbNew7DayDayTaskInfoConfig TbNew7DayDayTaskInfoConfig;
        protected TbCommonRewardConfig TbCommonRewardConfig;
        protected TbDungeonEnterConfig TbDungeonEnterConfig;
        protected TbPetSacrificeBaseConfig TbPetSacrificeBaseConfig;
        protected TbPetSoltRandPoolConfig TbPetSoltRandPoolConfig;
        protected TbPetJKPoolListConfig TbPetJKPoolListConfig;
        protected TbPetYKPoolListConfig TbPetYKPoolListConfig;
        protected TbPetPKPoolListConfig TbPetPKPoolListConfig;
        protected TbPetDrowPoolListConfig TbPetDrowPoolListConfig;
        protected TbFirstRechargeConfig TbFirstRechargeConfig;
        protected TbTotalRechargeBaseConfig TbTotalRechargeBaseConfig;
        protected TbTotalRechargeConfig TbTotalRechargeConfig;
        protected TbInvestConfig TbInvestConfig;
        protected TbLayerBoxBaseConfig TbLayerBoxBaseConfig;
        protected TbLayerBoxLayerConfig TbLayerBoxLayerConfig;
        protected TbEasterEggBaseConfig TbEasterEggBaseConfig;
        protected TbEasterEggLayerConfig TbEasterEggLayerConfig;
        protected TbEasterEggShopConfig TbEasterEggShopConfig;
        protected TbFamilyExpandConfig TbFamilyExpandConfig;
        protected TbFamilyBaseConfig TbFamilyBaseConfig;
        protected TbFamilyLevelConfig TbFamilyLevelConfig;
        protected TbFamilyTrialPublicConfig TbFamilyTrialPublicConfig;
        protected TbFamilyTrialMemberConfig TbFamilyTrialMemberConfig;
        protected TbFamilyBrawlConfig TbFamilyBrawlConfig;
        protected TbFamilyTrialBossConfig TbFamilyTrialBossConfig;
        protected TbFruityBoxBaseConfig TbFruityBoxBaseConfig;
        protected TbFruityBoxFruityConfig TbFruityBoxFruityConfig;
        protected TbFruityBoxLuckyConfig TbFruityBoxLuckyConfig;
        protected TbFruityBoxLayoutConfig TbFruityBoxLayoutConfig;
        protected TbFruityBoxShopConfig TbFruityBoxShopConfig;
        protected TbGemBaseConfig TbGemBaseConfig;
        protected TbGemLvIdsConfig TbGemLvIdsConfig;
        protected TbGemCostConfig TbGemCostConfig;
        protected TbMagicDamageBaseConfig TbMagicDamageBaseConfig;
        protected TbMagicDamageCalConfig TbMagicDamageCalConfig;
        protected TbApexBaseConfig TbApexBaseConfig;
        protected TbApexWeekRankConfig TbApexWeekRankConfig;
        protected TbApexSeadRankConfig TbApexSeadRankConfig;
        protected TbApexShopConfig TbApexShopConfig;
        protected TbCivilianBaseConfig TbCivilianBaseConfig;
        protected TbCivilianWeekRankConfig TbCivilianWeekRankConfig;
        protected TbCivilianSeadRankConfig TbCivilianSeadRankConfig;
        protected TbCivilianShopConfig TbCivilianShopConfig;
        protected TbCivilianPetLimitConfig TbCivilianPetLimitConfig;
        protected TbFlashSaleConfig TbFlashSaleConfig;
        protected TbFlashLimitConfig TbFlashLimitConfig;
        protected TbFlashBaseConfig TbFlashBaseConfig;
        protected TbPetBondAttrConfig TbPetBondAttrConfig;
        protected TbPetBondPetConfig TbPetBondPetConfig;
        protected TbPetBondSkillConfig TbPetBondSkillConfig;
        protected TbDrawBoxWishBaseConfig TbDrawBoxWishBaseConfig;
        protected TbDrawBoxWishTinyPoolConfig TbDrawBoxWishTinyPoolConfig;
        protected TbDrawBoxWishHopePoolConfig TbDrawBoxWishHopePoolConfig;
        protected TbDrawBoxWishKeyPoolConfig TbDrawBoxWishKeyPoolConfig;
        protected TbDrawBoxWishgoldPoolConfig TbDrawBoxWishgoldPoolConfig;
        protected TbDrawBoxWishRedeemMartConfig TbDrawBoxWishRedeemMartConfig;
        protected TbDrawBoxWishDiffCostBaseConfig TbDrawBoxWishDiffCostBaseConfig;
        protected TbDrawBoxWishDiffCostTinyPoolConfig TbDrawBoxWishDiffCostTinyPoolConfig;
        protected TbDrawBoxWishDiffCostHopePoolConfig TbDrawBoxWishDiffCostHopePoolConfig;
        protected TbDrawBoxWishDiffCostKeyPoolConfig TbDrawBoxWishDiffCostKeyPoolConfig;
        protected TbDrawBoxWishDiffCostgoldPoolConfig TbDrawBoxWishDiffCostgoldPoolConfig;
        protected TbDrawBoxWishDiffCostRedeemMartConfig TbDrawBoxWishDiffCostRedeemMartConfig;
        protected TbFiveCharConfig TbFiveCharConfig;
        protected TbFiveCharTinyPoolConfig TbFiveCharTinyPoolConfig;
        protected TbFiveCharHopePoolConfig TbFiveCharHopePoolConfig;
        protected TbFiveCharKeyPoolConfig TbFiveCharKeyPoolConfig;
        protected TbLegacyOfTheLostBaseConfig TbLegacyOfTheLostBaseConfig;
        protected TbLegacyOfTheLostRankConfig TbLegacyOfTheLostRankConfig;
        protected TbLegacyOfTheLostPoolConfig TbLegacyOfTheLostPoolConfig;
        protected TbLegacyOfTheLostRandConfig TbLegacyOfTheLostRandConfig;
        protected TbLuckRocketsBaseConfig TbLuckRocketsBaseConfig;
        protected TbLuckRocketsPoolConfig TbLuckRocketsPoolConfig;
        protected TbShovelForTreasureBaseConfig TbShovelForTreasureBaseConfig;
        protected TbShovelForTreasureTreasureConfig TbShovelForTreasureTreasureConfig;
        protected TbEquipForceBaseConfig TbEquipForceBaseConfig;
        protected TbEquipForceLimitConfig TbEquipForceLimitConfig;
        protected TbEquipForceCostConfig TbEquipForceCostConfig;
        protected TbEquipForceAttrRandConfig TbEquipForceAttrRandConfig;
        protected TbEquipForceAttrPoolConfig TbEquipForceAttrPoolConfig;
        /// <summary>
        /// Handle to the config asset bundle. OnInit loads it and takes a reference, and OnDestroy
        /// releases that reference and sets the field to null. While it is null, loads in bundle
        /// mode return null.
        /// </summary>
        Resource res;


        /// <summary>
        /// Passes the translator to each table that is currently cached. The ?. operator skips null
        /// fields, so this call never loads a table. A table first fetched after this runs is built
        /// from raw bytes and misses this pass, so call TranslateText again once the extra tables
        /// are loaded. What the two string arguments mean is up to each table's own TranslateText.
        /// </summary>
        public void TranslateText(Func<string, string, string> translator)
        {
            // The calls run in field declaration order. If the translator throws, the exception
            // ends the sequence and every table after the one that threw stays untranslated.
            TbStudySkillConfig?.TranslateText(translator);
            TbSkillConfig?.TranslateText(translator);
            TbTechConfig?.TranslateText(translator);
            TbAccessoryConfig?.TranslateText(translator);
            TbChatBoxConfig?.TranslateText(translator);
            TbCollectionConfig?.TranslateText(translator);
            TbGmCommandConfig?.TranslateText(translator);
            TbGmMainConfig?.TranslateText(translator);
            TbGmPetEffectConfig?.TranslateText(translator);
            TbGmHeaddressConfig?.TranslateText(translator);
            TbWarpConfig?.TranslateText(translator);
            TbWorldMapConfig?.TranslateText(translator);
            TbWorldMapInfoConfig?.TranslateText(translator);
            TbMapInfoConfig?.TranslateText(translator);
            TbNpcMirrorConfig?.TranslateText(translator);
            TbPefectPetMatConfig?.TranslateText(translator);
            TbPetMatConfig?.TranslateText(translator);
            TbSeConfig?.TranslateText(translator);
            TbBgmConfig?.TranslateText(translator);
            TbMissionCheckConfig?.TranslateText(translator);
            TbMissionInfoConfig?.TranslateText(translator);
            TbMissionMainConfig?.TranslateText(translator);
            TbMissionMain2Config?.TranslateText(translator);
            TbMissionCodeConfig?.TranslateText(translator);
            TbMissionStepInfoConfig?.TranslateText(translator);
            TbRaceRelationshipConfig?.TranslateText(translator);
            TbNamePreConfig?.TranslateText(translator);
            TbNameMidConfig?.TranslateText(translator);
            TbNameEndConfig?.TranslateText(translator);
            TbHpMpPoolNoticeConfig?.TranslateText(translator);
            TbItemConfig?.TranslateText(translator);
            TbItemTypeConfig?.TranslateText(translator);
            TbItemResourceConfig?.TranslateText(translator);
            TbCurrencyTypeConfig?.TranslateText(translator);
            TbPetMutationHeloConfig?.TranslateText(translator);
            TbFrameColorConfig?.TranslateText(translator);
            TbAnimatorMirrorConfig?.TranslateText(translator);
            TbChannelConfig?.TranslateText(translator);
            TbHaloConfig?.TranslateText(translator);
            TbAnimationOffectConfig?.TranslateText(translator);
            TbTitleBackgroundWidthConfig?.TranslateText(translator);
            TbMapBgmConfig?.TranslateText(translator);
            TbTrustBaseConfig?.TranslateText(translator);
            TbTrustRandItemConfig?.TranslateText(translator);
            TbTrustRandPetConfig?.TranslateText(translator);
            TbTrustTaskNpcConfig?.TranslateText(translator);
            TbAreaBaseConfig?.TranslateText(translator);
            TbHeaddressFrameConfig?.TranslateText(translator);
            TbModelChangeFrameConfig?.TranslateText(translator);
            TbRidePetSkinConfig?.TranslateText(translator);
            TbRoleHaloConfig?.TranslateText(translator);
            TbRoleBankBaseConfig?.TranslateText(translator);
            TbRoleBankNpcListConfig?.TranslateText(translator);
            TbAccountBankBaseConfig?.TranslateText(translator);
            TbPetBookConfig?.TranslateText(translator);
            TbRecipeBestItemConfig?.TranslateText(translator);
            TbCommEnemyConfig?.TranslateText(translator);
            TbEnemyTalkConfig?.TranslateText(translator);
            TbCommEnemyBaseConfig?.TranslateText(translator);
            TbEnemyGroupConfig?.TranslateText(translator);
            TbCommTechConfig?.TranslateText(translator);
            TbCommSkillConfig?.TranslateText(translator);
            TbSkillExpConfig?.TranslateText(translator);
            TbSkillLvConfig?.TranslateText(translator);
            TbTechAreaConfig?.TranslateText(translator);
            TbJobsConfig?.TranslateText(translator);
            TbMsgConfig?.TranslateText(translator);
            TbNpcConfig?.TranslateText(translator);
            TbDungeonNpcConfig?.TranslateText(translator);
            TbBossNpcConfig?.TranslateText(translator);
            TbLuaNpcConfig?.TranslateText(translator);
            TbEncountConfig?.TranslateText(translator);
            TbDungeonEncountConfig?.TranslateText(translator);
            TbCommonWarpConfig?.TranslateText(translator);
            TbMapEffectConfig?.TranslateText(translator);
            TbDungeonConfig?.TranslateText(translator);
            TbNewMapSetConfig?.TranslateText(translator);
            TbTitleNameConfig?.TranslateText(translator);
            TbTitleConfig?.TranslateText(translator);
            TbExpConfig?.TranslateText(translator);
            TbRechargeBaseConfig?.TranslateText(translator);
            TbRechargeConfig?.TranslateText(translator);
            TbRechargeShopConfig?.TranslateText(translator);
            TbPetResetPriceConfig?.TranslateText(translator);
            TbPetResetBaseConfig?.TranslateText(translator);
            TbPetResetRateConfig?.TranslateText(translator);
            TbPetDamageConfig?.TranslateText(translator);
            TbPetAttributeBounsConfig?.TranslateText(translator);
            TbPetAdvAttrBaseConfig?.TranslateText(translator);
            TbPetAdvAttrAListConfig?.TranslateText(translator);
            TbPetAdvAttrAPoolConfig?.TranslateText(translator);
            TbPetPotentialBaseConfig?.TranslateText(translator);
            TbPetPotentialAttrConfig?.TranslateText(translator);
            TbVipCardConfig?.TranslateText(translator);
            TbAdvVipCardConfig?.TranslateText(translator);
            TbNew7DayScoreAwardConfig?.TranslateText(translator);
            TbNew7DayDayTaskInfoConfig?.TranslateText(translator);
            TbCommonRewardConfig?.TranslateText(translator);
            TbDungeonEnterConfig?.TranslateText(translator);
            TbPetSacrificeBaseConfig?.TranslateText(translator);
            TbPetSoltRandPoolConfig?.TranslateText(translator);
            TbPetJKPoolListConfig?.TranslateText(translator);
            TbPetYKPoolListConfig?.TranslateText(translator);
            TbPetPKPoolListConfig?.TranslateText(translator);
            TbPetDrowPoolListConfig?.TranslateText(translator);
            TbFirstRechargeConfig?.TranslateText(translator);
            TbTotalRechargeBaseConfig?.TranslateText(translator);
            TbTotalRechargeConfig?.TranslateText(translator);
            TbInvestConfig?.TranslateText(translator);
            TbLayerBoxBaseConfig?.TranslateText(translator);
            TbLayerBoxLayerConfig?.TranslateText(translator);
            TbEasterEggBaseConfig?.TranslateText(translator);
            TbEasterEggLayerConfig?.TranslateText(translator);
            TbEasterEggShopConfig?.TranslateText(translator);
            TbFamilyExpandConfig?.TranslateText(translator);
            TbFamilyBaseConfig?.TranslateText(translator);
            TbFamilyLevelConfig?.TranslateText(translator);
            TbFamilyTrialPublicConfig?.TranslateText(translator);
            TbFamilyTrialMemberConfig?.TranslateText(translator);
            TbFamilyBrawlConfig?.TranslateText(translator);
            TbFamilyTrialBossConfig?.TranslateText(translator);
            TbFruityBoxBaseConfig?.TranslateText(translator);
            TbFruityBoxFruityConfig?.TranslateText(translator);
            TbFruityBoxLuckyConfig?.TranslateText(translator);
            TbFruityBoxLayoutConfig?.TranslateText(translator);
            TbFruityBoxShopConfig?.TranslateText(translator);
            TbGemBaseConfig?.TranslateText(translator);
            TbGemLvIdsConfig?.TranslateText(translator);
            TbGemCostConfig?.TranslateText(translator);
            TbMagicDamageBaseConfig?.TranslateText(translator);
            TbMagicDamageCalConfig?.TranslateText(translator);
            TbApexBaseConfig?.TranslateText(translator);
            TbApexWeekRankConfig?.TranslateText(translator);
            TbApexSeadRankConfig?.TranslateText(translator);
            TbApexShopConfig?.TranslateText(translator);
            TbCivilianBaseConfig?.TranslateText(translator);
            TbCivilianWeekRankConfig?.TranslateText(translator);
            TbCivilianSeadRankConfig?.TranslateText(translator);
            TbCivilianShopConfig?.TranslateText(translator);
            TbCivilianPetLimitConfig?.TranslateText(translator);
            TbFlashSaleConfig?.TranslateText(translator);
            TbFlashLimitConfig?.TranslateText(translator);
            TbFlashBaseConfig?.TranslateText(translator);
            TbPetBondAttrConfig?.TranslateText(translator);
            TbPetBondPetConfig?.TranslateText(translator);
            TbPetBondSkillConfig?.TranslateText(translator);
            TbDrawBoxWishBaseConfig?.TranslateText(translator);
            TbDrawBoxWishTinyPoolConfig?.TranslateText(translator);
            TbDrawBoxWishHopePoolConfig?.TranslateText(translator);
            TbDrawBoxWishKeyPoolConfig?.TranslateText(translator);
            TbDrawBoxWishgoldPoolConfig?.TranslateText(translator);
            TbDrawBoxWishRedeemMartConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostBaseConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostTinyPoolConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostHopePoolConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostKeyPoolConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostgoldPoolConfig?.TranslateText(translator);
            TbDrawBoxWishDiffCostRedeemMartConfig?.TranslateText(translator);
            TbFiveCharConfig?.TranslateText(translator);
            TbFiveCharTinyPoolConfig?.TranslateText(translator);
            TbFiveCharHopePoolConfig?.TranslateText(translator);
            TbFiveCharKeyPoolConfig?.TranslateText(translator);
            TbLegacyOfTheLostBaseConfig?.TranslateText(translator);
            TbLegacyOfTheLostRankConfig?.TranslateText(translator);
            TbLegacyOfTheLostPoolConfig?.TranslateText(translator);
            TbLegacyOfTheLostRandConfig?.TranslateText(translator);
            TbLuckRocketsBaseConfig?.TranslateText(translator);
            TbLuckRocketsPoolConfig?.TranslateText(translator);
            TbShovelForTreasureBaseConfig?.TranslateText(translator);
            TbShovelForTreasureTreasureConfig?.TranslateText(translator);
            TbEquipForceBaseConfig?.TranslateText(translator);
            TbEquipForceLimitConfig?.TranslateText(translator);
            TbEquipForceCostConfig?.TranslateText(translator);
            TbEquipForceAttrRandConfig?.TranslateText(translator);
            // This is the last table visited. A table field added to the class also needs a line
            // here, or TranslateText will skip it.
            TbEquipForceAttrPoolConfig?.TranslateText(translator);
        }

        /// <summary>
        /// The first successful call reads bytes through loadConfigByte and caches the built table
        /// in this field. Later calls return that same instance without touching the disk or the
        /// bundle again.
        /// </summary>
        public TbStudySkillConfig GetTbStudySkillConfig()
        {
            // The only cache test is whether the field is null. A table that failed to load is
            // therefore not remembered as missing, and every later call tries to load it again.
            if (TbStudySkillConfig != null)
            {
                return TbStudySkillConfig;
            }

            // In loose-file mode this name resolves to DataPath +
            // "/ExcelGeneral/skill_tbstudyskillconfig.bytes". In bundle mode the same name,
            // without an extension, is looked up as a TextAsset in the config bundle.
            ByteBuf buf = loadConfigByte("skill_tbstudyskillconfig");
            if (buf == null)
            {
                return null;
            }
            TbStudySkillConfig = new TbStudySkillConfig(buf);
            return TbStudySkillConfig;
        }
        /// <summary>
        /// When neither source yields bytes, this returns null and leaves the field null. Callers
        /// must test the result before using it.
        /// </summary>
        public TbSkillConfig GetTbSkillConfig()
        {
            if (TbSkillConfig != null)
            {
                return TbSkillConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbskillconfig");
            if (buf == null)
            {
                return null;
            }
            TbSkillConfig = new TbSkillConfig(buf);
            return TbSkillConfig;
        }
        /// <summary>
        /// Reset clears this field, so the first call after Reset builds a fresh instance from
        /// bytes instead of returning the old one.
        /// </summary>
        public TbTechConfig GetTbTechConfig()
        {
            if (TbTechConfig != null)
            {
                return TbTechConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbtechconfig");
            if (buf == null)
            {
                return null;
            }
            TbTechConfig = new TbTechConfig(buf);
            return TbTechConfig;
        }
        /// <summary>
        /// The asset key uses the "acessory_" spelling. The exported file must carry exactly that
        /// name, or loadConfigByte logs an error and this getter returns null.
        /// </summary>
        public TbAccessoryConfig GetTbAccessoryConfig()
        {
            if (TbAccessoryConfig != null)
            {
                return TbAccessoryConfig;
            }

            ByteBuf buf = loadConfigByte("acessory_tbaccessoryconfig");
            if (buf == null)
            {
                return null;
            }
            TbAccessoryConfig = new TbAccessoryConfig(buf);
            return TbAccessoryConfig;
        }
        /// <summary>
        /// A table created here after TranslateText has run is built straight from the bytes. It
        /// does not get that translator applied unless TranslateText is called again.
        /// </summary>
        public TbChatBoxConfig GetTbChatBoxConfig()
        {
            if (TbChatBoxConfig != null)
            {
                return TbChatBoxConfig;
            }

            ByteBuf buf = loadConfigByte("chat_tbchatboxconfig");
            if (buf == null)
            {
                return null;
            }
            TbChatBoxConfig = new TbChatBoxConfig(buf);
            return TbChatBoxConfig;
        }
        /// <summary>
        /// Each successful load wraps a new ByteBuf around the bytes and passes it to the table
        /// constructor. The manager keeps only the finished table, not the buffer.
        /// </summary>
        public TbCollectionConfig GetTbCollectionConfig()
        {
            if (TbCollectionConfig != null)
            {
                return TbCollectionConfig;
            }

            ByteBuf buf = loadConfigByte("collection_tbcollectionconfig");
            if (buf == null)
            {
                return null;
            }
            TbCollectionConfig = new TbCollectionConfig(buf);
            return TbCollectionConfig;
        }
        /// <summary>
        /// Suppose the bundle failed to load in OnInit and no loose-file marker exists. Then
        /// loadConfigByte returns null without logging, and this getter quietly returns null.
        /// </summary>
        public TbGmCommandConfig GetTbGmCommandConfig()
        {
            if (TbGmCommandConfig != null)
            {
                return TbGmCommandConfig;
            }

            ByteBuf buf = loadConfigByte("gm_tbgmcommandconfig");
            if (buf == null)
            {
                return null;
            }
            TbGmCommandConfig = new TbGmCommandConfig(buf);
            return TbGmCommandConfig;
        }
        /// <summary>
        /// Reset nulls this field, so after Reset the table is rebuilt the next time it is
        /// requested.
        /// </summary>
        public TbGmMainConfig GetTbGmMainConfig()
        {
            if (TbGmMainConfig != null)
            {
                return TbGmMainConfig;
            }

            ByteBuf buf = loadConfigByte("gm_tbgmmainconfig");
            if (buf == null)
            {
                return null;
            }
            TbGmMainConfig = new TbGmMainConfig(buf);
            return TbGmMainConfig;
        }
        /// <summary>
        /// Reset does not null this field, so a cached instance survives Reset. Only destroyTable
        /// clears it.
        /// </summary>
        public TbGmPetEffectConfig GetTbGmPetEffectConfig()
        {
            if (TbGmPetEffectConfig != null)
            {
                return TbGmPetEffectConfig;
            }

            ByteBuf buf = loadConfigByte("gm_tbgmpeteffectconfig");
            if (buf == null)
            {
                return null;
            }
            TbGmPetEffectConfig = new TbGmPetEffectConfig(buf);
            return TbGmPetEffectConfig;
        }
        /// <summary>
        /// This field is not in Reset's list. Once built, the instance stays cached across Reset
        /// and is dropped only by destroyTable.
        /// </summary>
        public TbGmHeaddressConfig GetTbGmHeaddressConfig()
        {
            if (TbGmHeaddressConfig != null)
            {
                return TbGmHeaddressConfig;
            }

            ByteBuf buf = loadConfigByte("gm_tbgmheaddressconfig");
            if (buf == null)
            {
                return null;
            }
            TbGmHeaddressConfig = new TbGmHeaddressConfig(buf);
            return TbGmHeaddressConfig;
        }
        /// <summary>
        /// In loose-file mode the bytes come from DataPath +
        /// "/ExcelGeneral/map_tbwarpconfig.bytes". If that file is absent, an error is logged and
        /// null is returned; the bundle is not tried as a fallback.
        /// </summary>
        public TbWarpConfig GetTbWarpConfig()
        {
            if (TbWarpConfig != null)
            {
                return TbWarpConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbwarpconfig");
            if (buf == null)
            {
                return null;
            }
            TbWarpConfig = new TbWarpConfig(buf);
            return TbWarpConfig;
        }
        /// <summary>
        /// Failures are not cached, so a missing asset makes loadConfigByte log an error again on
        /// every call, because each call repeats the lookup.
        /// </summary>
        public TbWorldMapConfig GetTbWorldMapConfig()
        {
            if (TbWorldMapConfig != null)
            {
                return TbWorldMapConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbworldmapconfig");
            if (buf == null)
            {
                return null;
            }
            TbWorldMapConfig = new TbWorldMapConfig(buf);
            return TbWorldMapConfig;
        }
        /// <summary>
        /// The field is filled only after the constructor returns. If the constructor throws, the
        /// field stays null and the exception reaches the caller.
        /// </summary>
        public TbWorldMapInfoConfig GetTbWorldMapInfoConfig()
        {
            if (TbWorldMapInfoConfig != null)
            {
                return TbWorldMapInfoConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbworldmapinfoconfig");
            if (buf == null)
            {
                return null;
            }
            TbWorldMapInfoConfig = new TbWorldMapInfoConfig(buf);
            return TbWorldMapInfoConfig;
        }
        /// <summary>
        /// Reset clears the world map info table but not this one. A cached map info table
        /// therefore outlives Reset, and only destroyTable drops it.
        /// </summary>
        public TbMapInfoConfig GetTbMapInfoConfig()
        {
            if (TbMapInfoConfig != null)
            {
                return TbMapInfoConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbmapinfoconfig");
            if (buf == null)
            {
                return null;
            }
            TbMapInfoConfig = new TbMapInfoConfig(buf);
            return TbMapInfoConfig;
        }
        /// <summary>
        /// Loose-file mode does not consult res. This table can still load from DataPath when the
        /// config bundle failed to load at startup, as long as the marker file is present.
        /// </summary>
        public TbNpcMirrorConfig GetTbNpcMirrorConfig()
        {
            if (TbNpcMirrorConfig != null)
            {
                return TbNpcMirrorConfig;
            }

            ByteBuf buf = loadConfigByte("npc_tbnpcmirrorconfig");
            if (buf == null)
            {
                return null;
            }
            TbNpcMirrorConfig = new TbNpcMirrorConfig(buf);
            return TbNpcMirrorConfig;
        }
        /// <summary>
        /// The asset key is spelled "pet_tbpefectpetmatconfig", the same as the type name. Both
        /// must match the exported asset name exactly.
        /// </summary>
        public TbPefectPetMatConfig GetTbPefectPetMatConfig()
        {
            if (TbPefectPetMatConfig != null)
            {
                return TbPefectPetMatConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpefectpetmatconfig");
            if (buf == null)
            {
                return null;
            }
            TbPefectPetMatConfig = new TbPefectPetMatConfig(buf);
            return TbPefectPetMatConfig;
        }
        /// <summary>
        /// Every caller gets the same cached object. Nothing in this class copies or rebuilds it
        /// until a reset path clears the field.
        /// </summary>
        public TbPetMatConfig GetTbPetMatConfig()
        {
            if (TbPetMatConfig != null)
            {
                return TbPetMatConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetmatconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetMatConfig = new TbPetMatConfig(buf);
            return TbPetMatConfig;
        }
        /// <summary>
        /// This key carries the "actor_" group prefix. In loose mode it reads
        /// actor_tbseconfig.bytes from the ExcelGeneral folder.
        /// </summary>
        public TbSeConfig GetTbSeConfig()
        {
            if (TbSeConfig != null)
            {
                return TbSeConfig;
            }

            ByteBuf buf = loadConfigByte("actor_tbseconfig");
            if (buf == null)
            {
                return null;
            }
            TbSeConfig = new TbSeConfig(buf);
            return TbSeConfig;
        }
        /// <summary>
        /// A null return here means the bytes were not found. The field stays unset and the next
        /// call tries again.
        /// </summary>
        public TbBgmConfig GetTbBgmConfig()
        {
            if (TbBgmConfig != null)
            {
                return TbBgmConfig;
            }

            ByteBuf buf = loadConfigByte("actor_tbbgmconfig");
            if (buf == null)
            {
                return null;
            }
            TbBgmConfig = new TbBgmConfig(buf);
            return TbBgmConfig;
        }
        /// <summary>
        /// This table is in Reset's list, so Reset forces a reload from bytes on the next call.
        /// </summary>
        public TbMissionCheckConfig GetTbMissionCheckConfig()
        {
            if (TbMissionCheckConfig != null)
            {
                return TbMissionCheckConfig;
            }

            ByteBuf buf = loadConfigByte("task_tbmissioncheckconfig");
            if (buf == null)
            {
                return null;
            }
            TbMissionCheckConfig = new TbMissionCheckConfig(buf);
            return TbMissionCheckConfig;
        }
        /// <summary>
        /// Example: with the marker file present, this reads DataPath +
        /// "/ExcelGeneral/task_tbmissioninfoconfig.bytes" whole into memory before building the
        /// table.
        /// </summary>
        public TbMissionInfoConfig GetTbMissionInfoConfig()
        {
            if (TbMissionInfoConfig != null)
            {
                return TbMissionInfoConfig;
            }

            ByteBuf buf = loadConfigByte("task_tbmissioninfoconfig");
            if (buf == null)
            {
                return null;
            }
            TbMissionInfoConfig = new TbMissionInfoConfig(buf);
            return TbMissionInfoConfig;
        }
        /// <summary>
        /// Reset clears this main mission table, but not the "Main2" table declared after it, so
        /// after Reset the two can come from different loads.
        /// </summary>
        public TbMissionMainConfig GetTbMissionMainConfig()
        {
            if (TbMissionMainConfig != null)
            {
                return TbMissionMainConfig;
            }

            ByteBuf buf = loadConfigByte("task_tbmissionmainconfig");
            if (buf == null)
            {
                return null;
            }
            TbMissionMainConfig = new TbMissionMainConfig(buf);
            return TbMissionMainConfig;
        }
        /// <summary>
        /// Reset does not clear this field. A loaded instance is kept until destroyTable runs.
        /// </summary>
        public TbMissionMain2Config GetTbMissionMain2Config()
        {
            if (TbMissionMain2Config != null)
            {
                return TbMissionMain2Config;
            }

            ByteBuf buf = loadConfigByte("task_tbmissionmain2config");
            if (buf == null)
            {
                return null;
            }
            TbMissionMain2Config = new TbMissionMain2Config(buf);
            return TbMissionMain2Config;
        }
        /// <summary>
        /// This field is also outside Reset's list. Only destroyTable forces a reload of this
        /// table.
        /// </summary>
        public TbMissionCodeConfig GetTbMissionCodeConfig()
        {
            if (TbMissionCodeConfig != null)
            {
                return TbMissionCodeConfig;
            }

            ByteBuf buf = loadConfigByte("task_tbmissioncodeconfig");
            if (buf == null)
            {
                return null;
            }
            TbMissionCodeConfig = new TbMissionCodeConfig(buf);
            return TbMissionCodeConfig;
        }
        /// <summary>
        /// Reset skips this field as well. Once it is cached, later Reset calls do not cause a
        /// reload.
        /// </summary>
        public TbMissionStepInfoConfig GetTbMissionStepInfoConfig()
        {
            if (TbMissionStepInfoConfig != null)
            {
                return TbMissionStepInfoConfig;
            }

            ByteBuf buf = loadConfigByte("task_tbmissionstepinfoconfig");
            if (buf == null)
            {
                return null;
            }
            TbMissionStepInfoConfig = new TbMissionStepInfoConfig(buf);
            return TbMissionStepInfoConfig;
        }
        /// <summary>
        /// This table is filed under the "pet_" asset prefix. That prefix is part of the key passed
        /// to loadConfigByte, and a mismatch yields null.
        /// </summary>
        public TbRaceRelationshipConfig GetTbRaceRelationshipConfig()
        {
            if (TbRaceRelationshipConfig != null)
            {
                return TbRaceRelationshipConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbracerelationshipconfig");
            if (buf == null)
            {
                return null;
            }
            TbRaceRelationshipConfig = new TbRaceRelationshipConfig(buf);
            return TbRaceRelationshipConfig;
        }
        /// <summary>
        /// The pre, mid and end tables are loaded and cached separately. Requesting one does not
        /// load the other two, and any of them can be null on its own.
        /// </summary>
        public TbNamePreConfig GetTbNamePreConfig()
        {
            if (TbNamePreConfig != null)
            {
                return TbNamePreConfig;
            }

            ByteBuf buf = loadConfigByte("player_tbnamepreconfig");
            if (buf == null)
            {
                return null;
            }
            TbNamePreConfig = new TbNamePreConfig(buf);
            return TbNamePreConfig;
        }
        /// <summary>
        /// This table is independent of the pre and end tables, and each needs its own non-null
        /// check.
        /// </summary>
        public TbNameMidConfig GetTbNameMidConfig()
        {
            if (TbNameMidConfig != null)
            {
                return TbNameMidConfig;
            }

            ByteBuf buf = loadConfigByte("player_tbnamemidconfig");
            if (buf == null)
            {
                return null;
            }
            TbNameMidConfig = new TbNameMidConfig(buf);
            return TbNameMidConfig;
        }
        /// <summary>
        /// Reset clears this table along with the other two name tables next to it.
        /// </summary>
        public TbNameEndConfig GetTbNameEndConfig()
        {
            if (TbNameEndConfig != null)
            {
                return TbNameEndConfig;
            }

            ByteBuf buf = loadConfigByte("player_tbnameendconfig");
            if (buf == null)
            {
                return null;
            }
            TbNameEndConfig = new TbNameEndConfig(buf);
            return TbNameEndConfig;
        }
        /// <summary>
        /// This is the last field Reset clears. Tables declared after it keep their cached
        /// instances across Reset.
        /// </summary>
        public TbHpMpPoolNoticeConfig GetTbHpMpPoolNoticeConfig()
        {
            if (TbHpMpPoolNoticeConfig != null)
            {
                return TbHpMpPoolNoticeConfig;
            }

            ByteBuf buf = loadConfigByte("hpmppool_tbhpmppoolnoticeconfig");
            if (buf == null)
            {
                return null;
            }
            TbHpMpPoolNoticeConfig = new TbHpMpPoolNoticeConfig(buf);
            return TbHpMpPoolNoticeConfig;
        }
        /// <summary>
        /// If the marker file appears at runtime, this table reads the loose
        /// item_tbitemconfig.bytes on its first load. If it is already cached, nothing changes.
        /// </summary>
        public TbItemConfig GetTbItemConfig()
        {
            if (TbItemConfig != null)
            {
                return TbItemConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbitemconfig");
            if (buf == null)
            {
                return null;
            }
            TbItemConfig = new TbItemConfig(buf);
            return TbItemConfig;
        }
        /// <summary>
        /// This table is loaded on its own. Fetching the item table does not load this one.
        /// </summary>
        public TbItemTypeConfig GetTbItemTypeConfig()
        {
            if (TbItemTypeConfig != null)
            {
                return TbItemTypeConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbitemtypeconfig");
            if (buf == null)
            {
                return null;
            }
            TbItemTypeConfig = new TbItemTypeConfig(buf);
            return TbItemTypeConfig;
        }
        /// <summary>
        /// The key is item_tbitemresourceconfig. In bundle mode the lookup uses this exact string
        /// as the TextAsset name.
        /// </summary>
        public TbItemResourceConfig GetTbItemResourceConfig()
        {
            if (TbItemResourceConfig != null)
            {
                return TbItemResourceConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbitemresourceconfig");
            if (buf == null)
            {
                return null;
            }
            TbItemResourceConfig = new TbItemResourceConfig(buf);
            return TbItemResourceConfig;
        }
        /// <summary>
        /// The "currency_" prefix is part of the key. In loose mode the bytes come from
        /// ExcelGeneral/currency_tbcurrencytypeconfig.bytes.
        /// </summary>
        public TbCurrencyTypeConfig GetTbCurrencyTypeConfig()
        {
            if (TbCurrencyTypeConfig != null)
            {
                return TbCurrencyTypeConfig;
            }

            ByteBuf buf = loadConfigByte("currency_tbcurrencytypeconfig");
            if (buf == null)
            {
                return null;
            }
            TbCurrencyTypeConfig = new TbCurrencyTypeConfig(buf);
            return TbCurrencyTypeConfig;
        }
        /// <summary>
        /// The key keeps the type's own spelling, pet_tbpetmutationheloconfig. The asset name must
        /// match it exactly.
        /// </summary>
        public TbPetMutationHeloConfig GetTbPetMutationHeloConfig()
        {
            if (TbPetMutationHeloConfig != null)
            {
                return TbPetMutationHeloConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetmutationheloconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetMutationHeloConfig = new TbPetMutationHeloConfig(buf);
            return TbPetMutationHeloConfig;
        }
        /// <summary>
        /// This key uses the "other_" group prefix, like many of the tables below.
        /// </summary>
        public TbFrameColorConfig GetTbFrameColorConfig()
        {
            if (TbFrameColorConfig != null)
            {
                return TbFrameColorConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbframecolorconfig");
            if (buf == null)
            {
                return null;
            }
            TbFrameColorConfig = new TbFrameColorConfig(buf);
            return TbFrameColorConfig;
        }
        /// <summary>
        /// A null result is not stored, so a later call after the asset becomes available returns a
        /// table without any reset.
        /// </summary>
        public TbAnimatorMirrorConfig GetTbAnimatorMirrorConfig()
        {
            if (TbAnimatorMirrorConfig != null)
            {
                return TbAnimatorMirrorConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbanimatormirrorconfig");
            if (buf == null)
            {
                return null;
            }
            TbAnimatorMirrorConfig = new TbAnimatorMirrorConfig(buf);
            return TbAnimatorMirrorConfig;
        }
        /// <summary>
        /// Like the other getters, this one does no locking around the check-then-assign. It is
        /// written for a single calling thread.
        /// </summary>
        public TbChannelConfig GetTbChannelConfig()
        {
            if (TbChannelConfig != null)
            {
                return TbChannelConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbchannelconfig");
            if (buf == null)
            {
                return null;
            }
            TbChannelConfig = new TbChannelConfig(buf);
            return TbChannelConfig;
        }
        /// <summary>
        /// Once loaded, this table is only revisited by TranslateText and by the paths that null
        /// it. Reset does not touch it.
        /// </summary>
        public TbHaloConfig GetTbHaloConfig()
        {
            if (TbHaloConfig != null)
            {
                return TbHaloConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbhaloconfig");
            if (buf == null)
            {
                return null;
            }
            TbHaloConfig = new TbHaloConfig(buf);
            return TbHaloConfig;
        }
        /// <summary>
        /// The key spelling "offect" follows the type name. Changing one of them without the other
        /// breaks the load.
        /// </summary>
        public TbAnimationOffectConfig GetTbAnimationOffectConfig()
        {
            if (TbAnimationOffectConfig != null)
            {
                return TbAnimationOffectConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbanimationoffectconfig");
            if (buf == null)
            {
                return null;
            }
            TbAnimationOffectConfig = new TbAnimationOffectConfig(buf);
            return TbAnimationOffectConfig;
        }
        /// <summary>
        /// This is a "title_" prefixed key. In loose mode it reads
        /// ExcelGeneral/title_tbtitlebackgroundwidthconfig.bytes.
        /// </summary>
        public TbTitleBackgroundWidthConfig GetTbTitleBackgroundWidthConfig()
        {
            if (TbTitleBackgroundWidthConfig != null)
            {
                return TbTitleBackgroundWidthConfig;
            }

            ByteBuf buf = loadConfigByte("title_tbtitlebackgroundwidthconfig");
            if (buf == null)
            {
                return null;
            }
            TbTitleBackgroundWidthConfig = new TbTitleBackgroundWidthConfig(buf);
            return TbTitleBackgroundWidthConfig;
        }
        /// <summary>
        /// The key is under "actor_", not "map_". Exported files must follow this key, not the type
        /// name's wording.
        /// </summary>
        public TbMapBgmConfig GetTbMapBgmConfig()
        {
            if (TbMapBgmConfig != null)
            {
                return TbMapBgmConfig;
            }

            ByteBuf buf = loadConfigByte("actor_tbmapbgmconfig");
            if (buf == null)
            {
                return null;
            }
            TbMapBgmConfig = new TbMapBgmConfig(buf);
            return TbMapBgmConfig;
        }
        /// <summary>
        /// This is the first of four "trust_" tables. Each has its own key and cache field, and
        /// they load independently.
        /// </summary>
        public TbTrustBaseConfig GetTbTrustBaseConfig()
        {
            if (TbTrustBaseConfig != null)
            {
                return TbTrustBaseConfig;
            }

            ByteBuf buf = loadConfigByte("trust_tbtrustbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbTrustBaseConfig = new TbTrustBaseConfig(buf);
            return TbTrustBaseConfig;
        }
        /// <summary>
        /// In bundle mode the lookup name is "trust_tbtrustranditemconfig", with no ".bytes"
        /// suffix. That suffix is added only in loose-file mode.
        /// </summary>
        public TbTrustRandItemConfig GetTbTrustRandItemConfig()
        {
            if (TbTrustRandItemConfig != null)
            {
                return TbTrustRandItemConfig;
            }

            ByteBuf buf = loadConfigByte("trust_tbtrustranditemconfig");
            if (buf == null)
            {
                return null;
            }
            TbTrustRandItemConfig = new TbTrustRandItemConfig(buf);
            return TbTrustRandItemConfig;
        }
        /// <summary>
        /// This returns null when the bytes are missing. Code that walks trust data should expect
        /// that any of these tables can be absent.
        /// </summary>
        public TbTrustRandPetConfig GetTbTrustRandPetConfig()
        {
            if (TbTrustRandPetConfig != null)
            {
                return TbTrustRandPetConfig;
            }

            ByteBuf buf = loadConfigByte("trust_tbtrustrandpetconfig");
            if (buf == null)
            {
                return null;
            }
            TbTrustRandPetConfig = new TbTrustRandPetConfig(buf);
            return TbTrustRandPetConfig;
        }
        /// <summary>
        /// The cache is set only after construction succeeds, so a bad buffer does not leave a
        /// half-built table in the field.
        /// </summary>
        public TbTrustTaskNpcConfig GetTbTrustTaskNpcConfig()
        {
            if (TbTrustTaskNpcConfig != null)
            {
                return TbTrustTaskNpcConfig;
            }

            ByteBuf buf = loadConfigByte("trust_tbtrusttasknpcconfig");
            if (buf == null)
            {
                return null;
            }
            TbTrustTaskNpcConfig = new TbTrustTaskNpcConfig(buf);
            return TbTrustTaskNpcConfig;
        }
        /// <summary>
        /// This table is loaded under the "other_" prefix even though its type name contains
        /// "Area".
        /// </summary>
        public TbAreaBaseConfig GetTbAreaBaseConfig()
        {
            if (TbAreaBaseConfig != null)
            {
                return TbAreaBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbareabaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbAreaBaseConfig = new TbAreaBaseConfig(buf);
            return TbAreaBaseConfig;
        }
        /// <summary>
        /// GetHeaddressFrameConfig calls this getter the first time its index is built. If this
        /// returns null at that moment, the index build cannot read DataList.
        /// </summary>
        public TbHeaddressFrameConfig GetTbHeaddressFrameConfig()
        {
            if (TbHeaddressFrameConfig != null)
            {
                return TbHeaddressFrameConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbheaddressframeconfig");
            if (buf == null)
            {
                return null;
            }
            TbHeaddressFrameConfig = new TbHeaddressFrameConfig(buf);
            return TbHeaddressFrameConfig;
        }
        /// <summary>
        /// This table is keyed and cached independently of the headdress frame table, even though
        /// both carry "Frame" in their type names.
        /// </summary>
        public TbModelChangeFrameConfig GetTbModelChangeFrameConfig()
        {
            if (TbModelChangeFrameConfig != null)
            {
                return TbModelChangeFrameConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbmodelchangeframeconfig");
            if (buf == null)
            {
                return null;
            }
            TbModelChangeFrameConfig = new TbModelChangeFrameConfig(buf);
            return TbModelChangeFrameConfig;
        }
        /// <summary>
        /// Example: in loose mode this table reads DataPath +
        /// "/ExcelGeneral/other_tbridepetskinconfig.bytes". In bundle mode it reads the TextAsset
        /// named other_tbridepetskinconfig.
        /// </summary>
        public TbRidePetSkinConfig GetTbRidePetSkinConfig()
        {
            if (TbRidePetSkinConfig != null)
            {
                return TbRidePetSkinConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbridepetskinconfig");
            if (buf == null)
            {
                return null;
            }
            TbRidePetSkinConfig = new TbRidePetSkinConfig(buf);
            return TbRidePetSkinConfig;
        }
        /// <summary>
        /// This table is separate from the halo table fetched by GetTbHaloConfig. Each is loaded on
        /// its own demand.
        /// </summary>
        public TbRoleHaloConfig GetTbRoleHaloConfig()
        {
            if (TbRoleHaloConfig != null)
            {
                return TbRoleHaloConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrolehaloconfig");
            if (buf == null)
            {
                return null;
            }
            TbRoleHaloConfig = new TbRoleHaloConfig(buf);
            return TbRoleHaloConfig;
        }
        /// <summary>
        /// The base table and the NPC list table below are loaded separately. Code that needs both
        /// must null-check each one.
        /// </summary>
        public TbRoleBankBaseConfig GetTbRoleBankBaseConfig()
        {
            if (TbRoleBankBaseConfig != null)
            {
                return TbRoleBankBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrolebankbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbRoleBankBaseConfig = new TbRoleBankBaseConfig(buf);
            return TbRoleBankBaseConfig;
        }
        /// <summary>
        /// A failed load logs once per attempt in loadConfigByte, and this getter returns null each
        /// time.
        /// </summary>
        public TbRoleBankNpcListConfig GetTbRoleBankNpcListConfig()
        {
            if (TbRoleBankNpcListConfig != null)
            {
                return TbRoleBankNpcListConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrolebanknpclistconfig");
            if (buf == null)
            {
                return null;
            }
            TbRoleBankNpcListConfig = new TbRoleBankNpcListConfig(buf);
            return TbRoleBankNpcListConfig;
        }
        /// <summary>
        /// This table is distinct from the role bank tables above and has its own key and field.
        /// </summary>
        public TbAccountBankBaseConfig GetTbAccountBankBaseConfig()
        {
            if (TbAccountBankBaseConfig != null)
            {
                return TbAccountBankBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbaccountbankbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbAccountBankBaseConfig = new TbAccountBankBaseConfig(buf);
            return TbAccountBankBaseConfig;
        }
        /// <summary>
        /// Filed under "pet_". A table built here after TranslateText has run misses that
        /// translation pass.
        /// </summary>
        public TbPetBookConfig GetTbPetBookConfig()
        {
            if (TbPetBookConfig != null)
            {
                return TbPetBookConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetbookconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetBookConfig = new TbPetBookConfig(buf);
            return TbPetBookConfig;
        }
        /// <summary>
        /// The "other_" key prefix applies here as well, so in loose mode the bytes come from
        /// ExcelGeneral/other_tbrecipebestitemconfig.bytes.
        /// </summary>
        public TbRecipeBestItemConfig GetTbRecipeBestItemConfig()
        {
            if (TbRecipeBestItemConfig != null)
            {
                return TbRecipeBestItemConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrecipebestitemconfig");
            if (buf == null)
            {
                return null;
            }
            TbRecipeBestItemConfig = new TbRecipeBestItemConfig(buf);
            return TbRecipeBestItemConfig;
        }
        /// <summary>
        /// This key is under "pet_". The enemy tables that follow share that prefix in their asset
        /// names.
        /// </summary>
        public TbCommEnemyConfig GetTbCommEnemyConfig()
        {
            if (TbCommEnemyConfig != null)
            {
                return TbCommEnemyConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbcommenemyconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommEnemyConfig = new TbCommEnemyConfig(buf);
            return TbCommEnemyConfig;
        }
        /// <summary>
        /// Each enemy-related table is cached in its own field. Loading the common enemy table does
        /// not load this one.
        /// </summary>
        public TbEnemyTalkConfig GetTbEnemyTalkConfig()
        {
            if (TbEnemyTalkConfig != null)
            {
                return TbEnemyTalkConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbenemytalkconfig");
            if (buf == null)
            {
                return null;
            }
            TbEnemyTalkConfig = new TbEnemyTalkConfig(buf);
            return TbEnemyTalkConfig;
        }
        /// <summary>
        /// This table is independent of TbCommEnemyConfig. Both must be present if code reads them
        /// together.
        /// </summary>
        public TbCommEnemyBaseConfig GetTbCommEnemyBaseConfig()
        {
            if (TbCommEnemyBaseConfig != null)
            {
                return TbCommEnemyBaseConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbcommenemybaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommEnemyBaseConfig = new TbCommEnemyBaseConfig(buf);
            return TbCommEnemyBaseConfig;
        }
        /// <summary>
        /// The bytes are wrapped and handed to the constructor once. Later calls reuse the built
        /// table and read nothing again.
        /// </summary>
        public TbEnemyGroupConfig GetTbEnemyGroupConfig()
        {
            if (TbEnemyGroupConfig != null)
            {
                return TbEnemyGroupConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbenemygroupconfig");
            if (buf == null)
            {
                return null;
            }
            TbEnemyGroupConfig = new TbEnemyGroupConfig(buf);
            return TbEnemyGroupConfig;
        }
        /// <summary>
        /// This key is under "skill_". The loose file is ExcelGeneral/skill_tbcommtechconfig.bytes.
        /// </summary>
        public TbCommTechConfig GetTbCommTechConfig()
        {
            if (TbCommTechConfig != null)
            {
                return TbCommTechConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbcommtechconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommTechConfig = new TbCommTechConfig(buf);
            return TbCommTechConfig;
        }
        /// <summary>
        /// This table is separate from TbSkillConfig, and Reset clears only that other one.
        /// </summary>
        public TbCommSkillConfig GetTbCommSkillConfig()
        {
            if (TbCommSkillConfig != null)
            {
                return TbCommSkillConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbcommskillconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommSkillConfig = new TbCommSkillConfig(buf);
            return TbCommSkillConfig;
        }
        /// <summary>
        /// A missing asset returns null here. Because failures are not cached, the lookup is
        /// retried on the next call.
        /// </summary>
        public TbSkillExpConfig GetTbSkillExpConfig()
        {
            if (TbSkillExpConfig != null)
            {
                return TbSkillExpConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbskillexpconfig");
            if (buf == null)
            {
                return null;
            }
            TbSkillExpConfig = new TbSkillExpConfig(buf);
            return TbSkillExpConfig;
        }
        /// <summary>
        /// Example key resolution in bundle mode:
        /// GetAsset&lt;TextAsset&gt;("skill_tbskilllvconfig") on the config bundle.
        /// </summary>
        public TbSkillLvConfig GetTbSkillLvConfig()
        {
            if (TbSkillLvConfig != null)
            {
                return TbSkillLvConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbskilllvconfig");
            if (buf == null)
            {
                return null;
            }
            TbSkillLvConfig = new TbSkillLvConfig(buf);
            return TbSkillLvConfig;
        }
        /// <summary>
        /// This table is cached for the manager's lifetime unless destroyTable runs. Reset leaves
        /// it in place.
        /// </summary>
        public TbTechAreaConfig GetTbTechAreaConfig()
        {
            if (TbTechAreaConfig != null)
            {
                return TbTechAreaConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbtechareaconfig");
            if (buf == null)
            {
                return null;
            }
            TbTechAreaConfig = new TbTechAreaConfig(buf);
            return TbTechAreaConfig;
        }
        /// <summary>
        /// This key is also under "skill_". The loose-file path gets ".bytes" appended to the same
        /// name.
        /// </summary>
        public TbJobsConfig GetTbJobsConfig()
        {
            if (TbJobsConfig != null)
            {
                return TbJobsConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbjobsconfig");
            if (buf == null)
            {
                return null;
            }
            TbJobsConfig = new TbJobsConfig(buf);
            return TbJobsConfig;
        }
        /// <summary>
        /// This is the only table here under the "message_" prefix. The loose file is
        /// ExcelGeneral/message_tbmsgconfig.bytes.
        /// </summary>
        public TbMsgConfig GetTbMsgConfig()
        {
            if (TbMsgConfig != null)
            {
                return TbMsgConfig;
            }

            ByteBuf buf = loadConfigByte("message_tbmsgconfig");
            if (buf == null)
            {
                return null;
            }
            TbMsgConfig = new TbMsgConfig(buf);
            return TbMsgConfig;
        }
        /// <summary>
        /// The base NPC table. The dungeon, boss and Lua NPC tables below are loaded and cached
        /// separately.
        /// </summary>
        public TbNpcConfig GetTbNpcConfig()
        {
            if (TbNpcConfig != null)
            {
                return TbNpcConfig;
            }

            ByteBuf buf = loadConfigByte("npc_tbnpcconfig");
            if (buf == null)
            {
                return null;
            }
            TbNpcConfig = new TbNpcConfig(buf);
            return TbNpcConfig;
        }
        /// <summary>
        /// Not loaded when GetTbNpcConfig runs. Each NPC-related table needs its own getter call.
        /// </summary>
        public TbDungeonNpcConfig GetTbDungeonNpcConfig()
        {
            if (TbDungeonNpcConfig != null)
            {
                return TbDungeonNpcConfig;
            }

            ByteBuf buf = loadConfigByte("npc_tbdungeonnpcconfig");
            if (buf == null)
            {
                return null;
            }
            TbDungeonNpcConfig = new TbDungeonNpcConfig(buf);
            return TbDungeonNpcConfig;
        }
        /// <summary>
        /// If the config bundle is missing and loose mode is off, this returns null without a log
        /// line from loadConfigByte.
        /// </summary>
        public TbBossNpcConfig GetTbBossNpcConfig()
        {
            if (TbBossNpcConfig != null)
            {
                return TbBossNpcConfig;
            }

            ByteBuf buf = loadConfigByte("npc_tbbossnpcconfig");
            if (buf == null)
            {
                return null;
            }
            TbBossNpcConfig = new TbBossNpcConfig(buf);
            return TbBossNpcConfig;
        }
        /// <summary>
        /// Keyed as npc_tbluanpcconfig. The name is matched exactly, with no case folding done
        /// here.
        /// </summary>
        public TbLuaNpcConfig GetTbLuaNpcConfig()
        {
            if (TbLuaNpcConfig != null)
            {
                return TbLuaNpcConfig;
            }

            ByteBuf buf = loadConfigByte("npc_tbluanpcconfig");
            if (buf == null)
            {
                return null;
            }
            TbLuaNpcConfig = new TbLuaNpcConfig(buf);
            return TbLuaNpcConfig;
        }
        /// <summary>
        /// This key is under "map_". It follows the same lazy, cache-on-success path as the other
        /// map tables.
        /// </summary>
        public TbEncountConfig GetTbEncountConfig()
        {
            if (TbEncountConfig != null)
            {
                return TbEncountConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbencountconfig");
            if (buf == null)
            {
                return null;
            }
            TbEncountConfig = new TbEncountConfig(buf);
            return TbEncountConfig;
        }
        /// <summary>
        /// This table is separate from the plain encounter table above. Each one is cached and
        /// retried independently.
        /// </summary>
        public TbDungeonEncountConfig GetTbDungeonEncountConfig()
        {
            if (TbDungeonEncountConfig != null)
            {
                return TbDungeonEncountConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbdungeonencountconfig");
            if (buf == null)
            {
                return null;
            }
            TbDungeonEncountConfig = new TbDungeonEncountConfig(buf);
            return TbDungeonEncountConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/map_tbcommonwarpconfig.bytes. If the file is
        /// absent, this returns null without checking the bundle.
        /// </summary>
        public TbCommonWarpConfig GetTbCommonWarpConfig()
        {
            if (TbCommonWarpConfig != null)
            {
                return TbCommonWarpConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbcommonwarpconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommonWarpConfig = new TbCommonWarpConfig(buf);
            return TbCommonWarpConfig;
        }
        /// <summary>
        /// This table, once built, is visited by TranslateText on later runs but never reloaded by
        /// Reset.
        /// </summary>
        public TbMapEffectConfig GetTbMapEffectConfig()
        {
            if (TbMapEffectConfig != null)
            {
                return TbMapEffectConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbmapeffectconfig");
            if (buf == null)
            {
                return null;
            }
            TbMapEffectConfig = new TbMapEffectConfig(buf);
            return TbMapEffectConfig;
        }
        /// <summary>
        /// A null result leaves the field empty, so code that runs every frame and calls this
        /// getter retries the lookup each time while the asset is missing.
        /// </summary>
        public TbDungeonConfig GetTbDungeonConfig()
        {
            if (TbDungeonConfig != null)
            {
                return TbDungeonConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbdungeonconfig");
            if (buf == null)
            {
                return null;
            }
            TbDungeonConfig = new TbDungeonConfig(buf);
            return TbDungeonConfig;
        }
        /// <summary>
        /// This key is under "map_" like its neighbours. The bytes are loaded only on this table's
        /// first successful call.
        /// </summary>
        public TbNewMapSetConfig GetTbNewMapSetConfig()
        {
            if (TbNewMapSetConfig != null)
            {
                return TbNewMapSetConfig;
            }

            ByteBuf buf = loadConfigByte("map_tbnewmapsetconfig");
            if (buf == null)
            {
                return null;
            }
            TbNewMapSetConfig = new TbNewMapSetConfig(buf);
            return TbNewMapSetConfig;
        }
        /// <summary>
        /// This is one of three "title_" tables, each loaded on first request and cached
        /// separately.
        /// </summary>
        public TbTitleNameConfig GetTbTitleNameConfig()
        {
            if (TbTitleNameConfig != null)
            {
                return TbTitleNameConfig;
            }

            ByteBuf buf = loadConfigByte("title_tbtitlenameconfig");
            if (buf == null)
            {
                return null;
            }
            TbTitleNameConfig = new TbTitleNameConfig(buf);
            return TbTitleNameConfig;
        }
        /// <summary>
        /// The title table is separate from the title name table. Each getter returns null on its
        /// own if its asset is missing.
        /// </summary>
        public TbTitleConfig GetTbTitleConfig()
        {
            if (TbTitleConfig != null)
            {
                return TbTitleConfig;
            }

            ByteBuf buf = loadConfigByte("title_tbtitleconfig");
            if (buf == null)
            {
                return null;
            }
            TbTitleConfig = new TbTitleConfig(buf);
            return TbTitleConfig;
        }
        /// <summary>
        /// This key is under "player_", the same prefix as the name tables. The loose file is
        /// ExcelGeneral/player_tbexpconfig.bytes.
        /// </summary>
        public TbExpConfig GetTbExpConfig()
        {
            if (TbExpConfig != null)
            {
                return TbExpConfig;
            }

            ByteBuf buf = loadConfigByte("player_tbexpconfig");
            if (buf == null)
            {
                return null;
            }
            TbExpConfig = new TbExpConfig(buf);
            return TbExpConfig;
        }
        /// <summary>
        /// This is the first of the recharge tables. The other recharge getters do not load it.
        /// </summary>
        public TbRechargeBaseConfig GetTbRechargeBaseConfig()
        {
            if (TbRechargeBaseConfig != null)
            {
                return TbRechargeBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrechargebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbRechargeBaseConfig = new TbRechargeBaseConfig(buf);
            return TbRechargeBaseConfig;
        }
        /// <summary>
        /// Example: in bundle mode this asks res for the TextAsset "other_tbrechargeconfig". If res
        /// holds no such asset, an error is logged and null is returned.
        /// </summary>
        public TbRechargeConfig GetTbRechargeConfig()
        {
            if (TbRechargeConfig != null)
            {
                return TbRechargeConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrechargeconfig");
            if (buf == null)
            {
                return null;
            }
            TbRechargeConfig = new TbRechargeConfig(buf);
            return TbRechargeConfig;
        }
        /// <summary>
        /// This table stays cached across Reset, and only destroyTable clears it.
        /// </summary>
        public TbRechargeShopConfig GetTbRechargeShopConfig()
        {
            if (TbRechargeShopConfig != null)
            {
                return TbRechargeShopConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbrechargeshopconfig");
            if (buf == null)
            {
                return null;
            }
            TbRechargeShopConfig = new TbRechargeShopConfig(buf);
            return TbRechargeShopConfig;
        }
        /// <summary>
        /// This is the first of three pet reset tables under "pet_". Each has its own field and
        /// load.
        /// </summary>
        public TbPetResetPriceConfig GetTbPetResetPriceConfig()
        {
            if (TbPetResetPriceConfig != null)
            {
                return TbPetResetPriceConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetresetpriceconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetResetPriceConfig = new TbPetResetPriceConfig(buf);
            return TbPetResetPriceConfig;
        }
        /// <summary>
        /// This table is separate from the price and rate tables. Callers that combine them must
        /// null-check all three.
        /// </summary>
        public TbPetResetBaseConfig GetTbPetResetBaseConfig()
        {
            if (TbPetResetBaseConfig != null)
            {
                return TbPetResetBaseConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetresetbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetResetBaseConfig = new TbPetResetBaseConfig(buf);
            return TbPetResetBaseConfig;
        }
        /// <summary>
        /// In loose mode the bytes come from ExcelGeneral/pet_tbpetresetrateconfig.bytes, read
        /// whole before parsing.
        /// </summary>
        public TbPetResetRateConfig GetTbPetResetRateConfig()
        {
            if (TbPetResetRateConfig != null)
            {
                return TbPetResetRateConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetresetrateconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetResetRateConfig = new TbPetResetRateConfig(buf);
            return TbPetResetRateConfig;
        }
        /// <summary>
        /// The constructor receives a fresh ByteBuf on each successful load. The manager does not
        /// keep or reuse that buffer.
        /// </summary>
        public TbPetDamageConfig GetTbPetDamageConfig()
        {
            if (TbPetDamageConfig != null)
            {
                return TbPetDamageConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetdamageconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetDamageConfig = new TbPetDamageConfig(buf);
            return TbPetDamageConfig;
        }
        /// <summary>
        /// The key spelling "bouns" follows the type name, and both must match the exported asset.
        /// </summary>
        public TbPetAttributeBounsConfig GetTbPetAttributeBounsConfig()
        {
            if (TbPetAttributeBounsConfig != null)
            {
                return TbPetAttributeBounsConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetattributebounsconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetAttributeBounsConfig = new TbPetAttributeBounsConfig(buf);
            return TbPetAttributeBounsConfig;
        }
        /// <summary>
        /// This is the base table of the advanced attribute group. The list and pool tables below
        /// load separately.
        /// </summary>
        public TbPetAdvAttrBaseConfig GetTbPetAdvAttrBaseConfig()
        {
            if (TbPetAdvAttrBaseConfig != null)
            {
                return TbPetAdvAttrBaseConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetadvattrbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetAdvAttrBaseConfig = new TbPetAdvAttrBaseConfig(buf);
            return TbPetAdvAttrBaseConfig;
        }
        /// <summary>
        /// Keyed as pet_tbpetadvattralistconfig, the lowercased form of the type name after the
        /// "pet_" prefix.
        /// </summary>
        public TbPetAdvAttrAListConfig GetTbPetAdvAttrAListConfig()
        {
            if (TbPetAdvAttrAListConfig != null)
            {
                return TbPetAdvAttrAListConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetadvattralistconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetAdvAttrAListConfig = new TbPetAdvAttrAListConfig(buf);
            return TbPetAdvAttrAListConfig;
        }
        /// <summary>
        /// This table caches only on success. A missing pool file means null on every call until
        /// the file appears.
        /// </summary>
        public TbPetAdvAttrAPoolConfig GetTbPetAdvAttrAPoolConfig()
        {
            if (TbPetAdvAttrAPoolConfig != null)
            {
                return TbPetAdvAttrAPoolConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetadvattrapoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetAdvAttrAPoolConfig = new TbPetAdvAttrAPoolConfig(buf);
            return TbPetAdvAttrAPoolConfig;
        }
        /// <summary>
        /// The potential base table and the potential attribute table are loaded independently of
        /// each other.
        /// </summary>
        public TbPetPotentialBaseConfig GetTbPetPotentialBaseConfig()
        {
            if (TbPetPotentialBaseConfig != null)
            {
                return TbPetPotentialBaseConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetpotentialbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetPotentialBaseConfig = new TbPetPotentialBaseConfig(buf);
            return TbPetPotentialBaseConfig;
        }
        /// <summary>
        /// This table is not cleared by Reset. A loaded instance lives until destroyTable runs.
        /// </summary>
        public TbPetPotentialAttrConfig GetTbPetPotentialAttrConfig()
        {
            if (TbPetPotentialAttrConfig != null)
            {
                return TbPetPotentialAttrConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetpotentialattrconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetPotentialAttrConfig = new TbPetPotentialAttrConfig(buf);
            return TbPetPotentialAttrConfig;
        }
        /// <summary>
        /// This key is under "active_". Many of the tables from here on share that prefix.
        /// </summary>
        public TbVipCardConfig GetTbVipCardConfig()
        {
            if (TbVipCardConfig != null)
            {
                return TbVipCardConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbvipcardconfig");
            if (buf == null)
            {
                return null;
            }
            TbVipCardConfig = new TbVipCardConfig(buf);
            return TbVipCardConfig;
        }
        /// <summary>
        /// This table is separate from the plain VIP card table. Loading one does not load the
        /// other.
        /// </summary>
        public TbAdvVipCardConfig GetTbAdvVipCardConfig()
        {
            if (TbAdvVipCardConfig != null)
            {
                return TbAdvVipCardConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbadvvipcardconfig");
            if (buf == null)
            {
                return null;
            }
            TbAdvVipCardConfig = new TbAdvVipCardConfig(buf);
            return TbAdvVipCardConfig;
        }
        /// <summary>
        /// The digit 7 is kept in the key as active_tbnew7dayscoreawardconfig. In loose mode
        /// ".bytes" is appended.
        /// </summary>
        public TbNew7DayScoreAwardConfig GetTbNew7DayScoreAwardConfig()
        {
            if (TbNew7DayScoreAwardConfig != null)
            {
                return TbNew7DayScoreAwardConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbnew7dayscoreawardconfig");
            if (buf == null)
            {
                return null;
            }
            TbNew7DayScoreAwardConfig = new TbNew7DayScoreAwardConfig(buf);
            return TbNew7DayScoreAwardConfig;
        }
        /// <summary>
        /// This table loads independently of the score award table and returns null when its own
        /// asset is missing.
        /// </summary>
        public TbNew7DayDayTaskInfoConfig GetTbNew7DayDayTaskInfoConfig()
        {
            if (TbNew7DayDayTaskInfoConfig != null)
            {
                return TbNew7DayDayTaskInfoConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbnew7daydaytaskinfoconfig");
            if (buf == null)
            {
                return null;
            }
            TbNew7DayDayTaskInfoConfig = new TbNew7DayDayTaskInfoConfig(buf);
            return TbNew7DayDayTaskInfoConfig;
        }
        /// <summary>
        /// This table is under "other_". Its cached instance is shared by every caller until a
        /// reset path clears it.
        /// </summary>
        public TbCommonRewardConfig GetTbCommonRewardConfig()
        {
            if (TbCommonRewardConfig != null)
            {
                return TbCommonRewardConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbcommonrewardconfig");
            if (buf == null)
            {
                return null;
            }
            TbCommonRewardConfig = new TbCommonRewardConfig(buf);
            return TbCommonRewardConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/other_tbdungeonenterconfig.bytes. A missing file
        /// logs an error and yields null.
        /// </summary>
        public TbDungeonEnterConfig GetTbDungeonEnterConfig()
        {
            if (TbDungeonEnterConfig != null)
            {
                return TbDungeonEnterConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbdungeonenterconfig");
            if (buf == null)
            {
                return null;
            }
            TbDungeonEnterConfig = new TbDungeonEnterConfig(buf);
            return TbDungeonEnterConfig;
        }
        /// <summary>
        /// The key uses "other_", not "pet_", even though the type name begins with Pet.
        /// </summary>
        public TbPetSacrificeBaseConfig GetTbPetSacrificeBaseConfig()
        {
            if (TbPetSacrificeBaseConfig != null)
            {
                return TbPetSacrificeBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetsacrificebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetSacrificeBaseConfig = new TbPetSacrificeBaseConfig(buf);
            return TbPetSacrificeBaseConfig;
        }
        /// <summary>
        /// The key keeps the "solt" spelling from the type name. Renaming the asset alone breaks
        /// the lookup.
        /// </summary>
        public TbPetSoltRandPoolConfig GetTbPetSoltRandPoolConfig()
        {
            if (TbPetSoltRandPoolConfig != null)
            {
                return TbPetSoltRandPoolConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetsoltrandpoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetSoltRandPoolConfig = new TbPetSoltRandPoolConfig(buf);
            return TbPetSoltRandPoolConfig;
        }
        /// <summary>
        /// This is the first of four pool list tables under "other_". Each is fetched and cached on
        /// its own.
        /// </summary>
        public TbPetJKPoolListConfig GetTbPetJKPoolListConfig()
        {
            if (TbPetJKPoolListConfig != null)
            {
                return TbPetJKPoolListConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetjkpoollistconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetJKPoolListConfig = new TbPetJKPoolListConfig(buf);
            return TbPetJKPoolListConfig;
        }
        /// <summary>
        /// Loaded separately from the other pool lists, so it can be null while they are present.
        /// </summary>
        public TbPetYKPoolListConfig GetTbPetYKPoolListConfig()
        {
            if (TbPetYKPoolListConfig != null)
            {
                return TbPetYKPoolListConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetykpoollistconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetYKPoolListConfig = new TbPetYKPoolListConfig(buf);
            return TbPetYKPoolListConfig;
        }
        /// <summary>
        /// The key is other_tbpetpkpoollistconfig. The same string is used both as the bundle asset
        /// name and as the loose file stem.
        /// </summary>
        public TbPetPKPoolListConfig GetTbPetPKPoolListConfig()
        {
            if (TbPetPKPoolListConfig != null)
            {
                return TbPetPKPoolListConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetpkpoollistconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetPKPoolListConfig = new TbPetPKPoolListConfig(buf);
            return TbPetPKPoolListConfig;
        }
        /// <summary>
        /// The key keeps the "drow" spelling from the type name. A failed load is retried on each
        /// call.
        /// </summary>
        public TbPetDrowPoolListConfig GetTbPetDrowPoolListConfig()
        {
            if (TbPetDrowPoolListConfig != null)
            {
                return TbPetDrowPoolListConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbpetdrowpoollistconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetDrowPoolListConfig = new TbPetDrowPoolListConfig(buf);
            return TbPetDrowPoolListConfig;
        }
        /// <summary>
        /// This key is under "active_". It has its own field and is unaffected by Reset.
        /// </summary>
        public TbFirstRechargeConfig GetTbFirstRechargeConfig()
        {
            if (TbFirstRechargeConfig != null)
            {
                return TbFirstRechargeConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfirstrechargeconfig");
            if (buf == null)
            {
                return null;
            }
            TbFirstRechargeConfig = new TbFirstRechargeConfig(buf);
            return TbFirstRechargeConfig;
        }
        /// <summary>
        /// This table is separate from the total recharge table below. Both are needed wherever
        /// they are used together.
        /// </summary>
        public TbTotalRechargeBaseConfig GetTbTotalRechargeBaseConfig()
        {
            if (TbTotalRechargeBaseConfig != null)
            {
                return TbTotalRechargeBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbtotalrechargebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbTotalRechargeBaseConfig = new TbTotalRechargeBaseConfig(buf);
            return TbTotalRechargeBaseConfig;
        }
        /// <summary>
        /// Example: in bundle mode this reads the TextAsset "active_tbtotalrechargeconfig". A
        /// missing asset returns null and logs an error.
        /// </summary>
        public TbTotalRechargeConfig GetTbTotalRechargeConfig()
        {
            if (TbTotalRechargeConfig != null)
            {
                return TbTotalRechargeConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbtotalrechargeconfig");
            if (buf == null)
            {
                return null;
            }
            TbTotalRechargeConfig = new TbTotalRechargeConfig(buf);
            return TbTotalRechargeConfig;
        }
        /// <summary>
        /// Built once from bytes. Later calls return the cached instance, even if TranslateText was
        /// never called for it.
        /// </summary>
        public TbInvestConfig GetTbInvestConfig()
        {
            if (TbInvestConfig != null)
            {
                return TbInvestConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbinvestconfig");
            if (buf == null)
            {
                return null;
            }
            TbInvestConfig = new TbInvestConfig(buf);
            return TbInvestConfig;
        }
        /// <summary>
        /// This is the base table of the layer box group. The layer table below loads on its own
        /// call.
        /// </summary>
        public TbLayerBoxBaseConfig GetTbLayerBoxBaseConfig()
        {
            if (TbLayerBoxBaseConfig != null)
            {
                return TbLayerBoxBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblayerboxbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbLayerBoxBaseConfig = new TbLayerBoxBaseConfig(buf);
            return TbLayerBoxBaseConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tblayerboxlayerconfig.bytes.
        /// </summary>
        public TbLayerBoxLayerConfig GetTbLayerBoxLayerConfig()
        {
            if (TbLayerBoxLayerConfig != null)
            {
                return TbLayerBoxLayerConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblayerboxlayerconfig");
            if (buf == null)
            {
                return null;
            }
            TbLayerBoxLayerConfig = new TbLayerBoxLayerConfig(buf);
            return TbLayerBoxLayerConfig;
        }
        /// <summary>
        /// This is the first of three easter egg tables under "active_", each cached in its own
        /// field.
        /// </summary>
        public TbEasterEggBaseConfig GetTbEasterEggBaseConfig()
        {
            if (TbEasterEggBaseConfig != null)
            {
                return TbEasterEggBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbeastereggbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbEasterEggBaseConfig = new TbEasterEggBaseConfig(buf);
            return TbEasterEggBaseConfig;
        }
        /// <summary>
        /// This table loads independently of the base and shop tables, and each returns null
        /// separately if its asset is missing.
        /// </summary>
        public TbEasterEggLayerConfig GetTbEasterEggLayerConfig()
        {
            if (TbEasterEggLayerConfig != null)
            {
                return TbEasterEggLayerConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbeasteregglayerconfig");
            if (buf == null)
            {
                return null;
            }
            TbEasterEggLayerConfig = new TbEasterEggLayerConfig(buf);
            return TbEasterEggLayerConfig;
        }
        /// <summary>
        /// A null return is not cached, so the shop table is looked up again on the next call.
        /// </summary>
        public TbEasterEggShopConfig GetTbEasterEggShopConfig()
        {
            if (TbEasterEggShopConfig != null)
            {
                return TbEasterEggShopConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbeastereggshopconfig");
            if (buf == null)
            {
                return null;
            }
            TbEasterEggShopConfig = new TbEasterEggShopConfig(buf);
            return TbEasterEggShopConfig;
        }
        /// <summary>
        /// The key is under "other_", while the family tables below use "family_".
        /// </summary>
        public TbFamilyExpandConfig GetTbFamilyExpandConfig()
        {
            if (TbFamilyExpandConfig != null)
            {
                return TbFamilyExpandConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbfamilyexpandconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyExpandConfig = new TbFamilyExpandConfig(buf);
            return TbFamilyExpandConfig;
        }
        /// <summary>
        /// This is the first "family_" table. In loose mode it reads
        /// ExcelGeneral/family_tbfamilybaseconfig.bytes.
        /// </summary>
        public TbFamilyBaseConfig GetTbFamilyBaseConfig()
        {
            if (TbFamilyBaseConfig != null)
            {
                return TbFamilyBaseConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilybaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyBaseConfig = new TbFamilyBaseConfig(buf);
            return TbFamilyBaseConfig;
        }
        /// <summary>
        /// This table is loaded separately from the family base table, and each getter does its own
        /// null handling.
        /// </summary>
        public TbFamilyLevelConfig GetTbFamilyLevelConfig()
        {
            if (TbFamilyLevelConfig != null)
            {
                return TbFamilyLevelConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilylevelconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyLevelConfig = new TbFamilyLevelConfig(buf);
            return TbFamilyLevelConfig;
        }
        /// <summary>
        /// The public and member trial tables are separate loads with separate cache fields.
        /// </summary>
        public TbFamilyTrialPublicConfig GetTbFamilyTrialPublicConfig()
        {
            if (TbFamilyTrialPublicConfig != null)
            {
                return TbFamilyTrialPublicConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilytrialpublicconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyTrialPublicConfig = new TbFamilyTrialPublicConfig(buf);
            return TbFamilyTrialPublicConfig;
        }
        /// <summary>
        /// This table is loaded only when requested. Fetching the public trial table does not load
        /// it.
        /// </summary>
        public TbFamilyTrialMemberConfig GetTbFamilyTrialMemberConfig()
        {
            if (TbFamilyTrialMemberConfig != null)
            {
                return TbFamilyTrialMemberConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilytrialmemberconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyTrialMemberConfig = new TbFamilyTrialMemberConfig(buf);
            return TbFamilyTrialMemberConfig;
        }
        /// <summary>
        /// This table stays cached until destroyTable runs. Reset does not clear it.
        /// </summary>
        public TbFamilyBrawlConfig GetTbFamilyBrawlConfig()
        {
            if (TbFamilyBrawlConfig != null)
            {
                return TbFamilyBrawlConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilybrawlconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyBrawlConfig = new TbFamilyBrawlConfig(buf);
            return TbFamilyBrawlConfig;
        }
        /// <summary>
        /// This table is independent of the other trial tables. The trial boss data can be null
        /// while they are loaded.
        /// </summary>
        public TbFamilyTrialBossConfig GetTbFamilyTrialBossConfig()
        {
            if (TbFamilyTrialBossConfig != null)
            {
                return TbFamilyTrialBossConfig;
            }

            ByteBuf buf = loadConfigByte("family_tbfamilytrialbossconfig");
            if (buf == null)
            {
                return null;
            }
            TbFamilyTrialBossConfig = new TbFamilyTrialBossConfig(buf);
            return TbFamilyTrialBossConfig;
        }
        /// <summary>
        /// This is the first of five fruity box tables under "active_". Each one loads and caches
        /// on its own.
        /// </summary>
        public TbFruityBoxBaseConfig GetTbFruityBoxBaseConfig()
        {
            if (TbFruityBoxBaseConfig != null)
            {
                return TbFruityBoxBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfruityboxbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbFruityBoxBaseConfig = new TbFruityBoxBaseConfig(buf);
            return TbFruityBoxBaseConfig;
        }
        /// <summary>
        /// The key repeats "fruity" as in the type name: active_tbfruityboxfruityconfig.
        /// </summary>
        public TbFruityBoxFruityConfig GetTbFruityBoxFruityConfig()
        {
            if (TbFruityBoxFruityConfig != null)
            {
                return TbFruityBoxFruityConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfruityboxfruityconfig");
            if (buf == null)
            {
                return null;
            }
            TbFruityBoxFruityConfig = new TbFruityBoxFruityConfig(buf);
            return TbFruityBoxFruityConfig;
        }
        /// <summary>
        /// A missing lucky table returns null and logs through loadConfigByte. The other fruity box
        /// tables are unaffected.
        /// </summary>
        public TbFruityBoxLuckyConfig GetTbFruityBoxLuckyConfig()
        {
            if (TbFruityBoxLuckyConfig != null)
            {
                return TbFruityBoxLuckyConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfruityboxluckyconfig");
            if (buf == null)
            {
                return null;
            }
            TbFruityBoxLuckyConfig = new TbFruityBoxLuckyConfig(buf);
            return TbFruityBoxLuckyConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbfruityboxlayoutconfig.bytes.
        /// </summary>
        public TbFruityBoxLayoutConfig GetTbFruityBoxLayoutConfig()
        {
            if (TbFruityBoxLayoutConfig != null)
            {
                return TbFruityBoxLayoutConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfruityboxlayoutconfig");
            if (buf == null)
            {
                return null;
            }
            TbFruityBoxLayoutConfig = new TbFruityBoxLayoutConfig(buf);
            return TbFruityBoxLayoutConfig;
        }
        /// <summary>
        /// The fruity box shop table is separate from the other shop tables and has its own field.
        /// </summary>
        public TbFruityBoxShopConfig GetTbFruityBoxShopConfig()
        {
            if (TbFruityBoxShopConfig != null)
            {
                return TbFruityBoxShopConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfruityboxshopconfig");
            if (buf == null)
            {
                return null;
            }
            TbFruityBoxShopConfig = new TbFruityBoxShopConfig(buf);
            return TbFruityBoxShopConfig;
        }
        /// <summary>
        /// This key is under "item_". It is the first of three gem tables.
        /// </summary>
        public TbGemBaseConfig GetTbGemBaseConfig()
        {
            if (TbGemBaseConfig != null)
            {
                return TbGemBaseConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbgembaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbGemBaseConfig = new TbGemBaseConfig(buf);
            return TbGemBaseConfig;
        }
        /// <summary>
        /// The key is item_tbgemlvidsconfig, the lowercased type name with the "item_" prefix.
        /// </summary>
        public TbGemLvIdsConfig GetTbGemLvIdsConfig()
        {
            if (TbGemLvIdsConfig != null)
            {
                return TbGemLvIdsConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbgemlvidsconfig");
            if (buf == null)
            {
                return null;
            }
            TbGemLvIdsConfig = new TbGemLvIdsConfig(buf);
            return TbGemLvIdsConfig;
        }
        /// <summary>
        /// This table loads independently of the gem base table, so each must be null-checked.
        /// </summary>
        public TbGemCostConfig GetTbGemCostConfig()
        {
            if (TbGemCostConfig != null)
            {
                return TbGemCostConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbgemcostconfig");
            if (buf == null)
            {
                return null;
            }
            TbGemCostConfig = new TbGemCostConfig(buf);
            return TbGemCostConfig;
        }
        /// <summary>
        /// This key is under "skill_". The base and calculation tables for magic damage are
        /// separate loads.
        /// </summary>
        public TbMagicDamageBaseConfig GetTbMagicDamageBaseConfig()
        {
            if (TbMagicDamageBaseConfig != null)
            {
                return TbMagicDamageBaseConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbmagicdamagebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbMagicDamageBaseConfig = new TbMagicDamageBaseConfig(buf);
            return TbMagicDamageBaseConfig;
        }
        /// <summary>
        /// Loaded only when requested. It does not bring in the magic damage base table.
        /// </summary>
        public TbMagicDamageCalConfig GetTbMagicDamageCalConfig()
        {
            if (TbMagicDamageCalConfig != null)
            {
                return TbMagicDamageCalConfig;
            }

            ByteBuf buf = loadConfigByte("skill_tbmagicdamagecalconfig");
            if (buf == null)
            {
                return null;
            }
            TbMagicDamageCalConfig = new TbMagicDamageCalConfig(buf);
            return TbMagicDamageCalConfig;
        }
        /// <summary>
        /// This is the first of four apex tables under "active_", each cached in its own field.
        /// </summary>
        public TbApexBaseConfig GetTbApexBaseConfig()
        {
            if (TbApexBaseConfig != null)
            {
                return TbApexBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbapexbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbApexBaseConfig = new TbApexBaseConfig(buf);
            return TbApexBaseConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbapexweekrankconfig.bytes.
        /// </summary>
        public TbApexWeekRankConfig GetTbApexWeekRankConfig()
        {
            if (TbApexWeekRankConfig != null)
            {
                return TbApexWeekRankConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbapexweekrankconfig");
            if (buf == null)
            {
                return null;
            }
            TbApexWeekRankConfig = new TbApexWeekRankConfig(buf);
            return TbApexWeekRankConfig;
        }
        /// <summary>
        /// The key keeps the "sead" spelling from the type name: active_tbapexseadrankconfig.
        /// </summary>
        public TbApexSeadRankConfig GetTbApexSeadRankConfig()
        {
            if (TbApexSeadRankConfig != null)
            {
                return TbApexSeadRankConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbapexseadrankconfig");
            if (buf == null)
            {
                return null;
            }
            TbApexSeadRankConfig = new TbApexSeadRankConfig(buf);
            return TbApexSeadRankConfig;
        }
        /// <summary>
        /// This table returns null if the asset is missing, and that outcome is not cached.
        /// </summary>
        public TbApexShopConfig GetTbApexShopConfig()
        {
            if (TbApexShopConfig != null)
            {
                return TbApexShopConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbapexshopconfig");
            if (buf == null)
            {
                return null;
            }
            TbApexShopConfig = new TbApexShopConfig(buf);
            return TbApexShopConfig;
        }
        /// <summary>
        /// This is the first of five civilian tables under "active_". None of them is cleared by
        /// Reset.
        /// </summary>
        public TbCivilianBaseConfig GetTbCivilianBaseConfig()
        {
            if (TbCivilianBaseConfig != null)
            {
                return TbCivilianBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbcivilianbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbCivilianBaseConfig = new TbCivilianBaseConfig(buf);
            return TbCivilianBaseConfig;
        }
        /// <summary>
        /// This table is separate from the apex week rank table, with a different key and field.
        /// </summary>
        public TbCivilianWeekRankConfig GetTbCivilianWeekRankConfig()
        {
            if (TbCivilianWeekRankConfig != null)
            {
                return TbCivilianWeekRankConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbcivilianweekrankconfig");
            if (buf == null)
            {
                return null;
            }
            TbCivilianWeekRankConfig = new TbCivilianWeekRankConfig(buf);
            return TbCivilianWeekRankConfig;
        }
        /// <summary>
        /// The key is active_tbcivilianseadrankconfig. It must match the exported asset exactly.
        /// </summary>
        public TbCivilianSeadRankConfig GetTbCivilianSeadRankConfig()
        {
            if (TbCivilianSeadRankConfig != null)
            {
                return TbCivilianSeadRankConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbcivilianseadrankconfig");
            if (buf == null)
            {
                return null;
            }
            TbCivilianSeadRankConfig = new TbCivilianSeadRankConfig(buf);
            return TbCivilianSeadRankConfig;
        }
        /// <summary>
        /// Each shop table in this class has its own getter. Loading this one does not load the
        /// apex shop table.
        /// </summary>
        public TbCivilianShopConfig GetTbCivilianShopConfig()
        {
            if (TbCivilianShopConfig != null)
            {
                return TbCivilianShopConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbcivilianshopconfig");
            if (buf == null)
            {
                return null;
            }
            TbCivilianShopConfig = new TbCivilianShopConfig(buf);
            return TbCivilianShopConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbcivilianpetlimitconfig.bytes before the
        /// table is built.
        /// </summary>
        public TbCivilianPetLimitConfig GetTbCivilianPetLimitConfig()
        {
            if (TbCivilianPetLimitConfig != null)
            {
                return TbCivilianPetLimitConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbcivilianpetlimitconfig");
            if (buf == null)
            {
                return null;
            }
            TbCivilianPetLimitConfig = new TbCivilianPetLimitConfig(buf);
            return TbCivilianPetLimitConfig;
        }
        /// <summary>
        /// This key is under "other_". It is the first of three flash tables.
        /// </summary>
        public TbFlashSaleConfig GetTbFlashSaleConfig()
        {
            if (TbFlashSaleConfig != null)
            {
                return TbFlashSaleConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbflashsaleconfig");
            if (buf == null)
            {
                return null;
            }
            TbFlashSaleConfig = new TbFlashSaleConfig(buf);
            return TbFlashSaleConfig;
        }
        /// <summary>
        /// This table loads separately from the flash sale and flash base tables.
        /// </summary>
        public TbFlashLimitConfig GetTbFlashLimitConfig()
        {
            if (TbFlashLimitConfig != null)
            {
                return TbFlashLimitConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbflashlimitconfig");
            if (buf == null)
            {
                return null;
            }
            TbFlashLimitConfig = new TbFlashLimitConfig(buf);
            return TbFlashLimitConfig;
        }
        /// <summary>
        /// This table stays cached after the first success, and Reset leaves it in place.
        /// </summary>
        public TbFlashBaseConfig GetTbFlashBaseConfig()
        {
            if (TbFlashBaseConfig != null)
            {
                return TbFlashBaseConfig;
            }

            ByteBuf buf = loadConfigByte("other_tbflashbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbFlashBaseConfig = new TbFlashBaseConfig(buf);
            return TbFlashBaseConfig;
        }
        /// <summary>
        /// This is the first of three pet bond tables under "pet_", each loaded on its own call.
        /// </summary>
        public TbPetBondAttrConfig GetTbPetBondAttrConfig()
        {
            if (TbPetBondAttrConfig != null)
            {
                return TbPetBondAttrConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetbondattrconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetBondAttrConfig = new TbPetBondAttrConfig(buf);
            return TbPetBondAttrConfig;
        }
        /// <summary>
        /// A failed load returns null. The field stays empty, so the next call reads the source
        /// again.
        /// </summary>
        public TbPetBondPetConfig GetTbPetBondPetConfig()
        {
            if (TbPetBondPetConfig != null)
            {
                return TbPetBondPetConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetbondpetconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetBondPetConfig = new TbPetBondPetConfig(buf);
            return TbPetBondPetConfig;
        }
        /// <summary>
        /// Example: in bundle mode the TextAsset named "pet_tbpetbondskillconfig" is fetched from
        /// res.
        /// </summary>
        public TbPetBondSkillConfig GetTbPetBondSkillConfig()
        {
            if (TbPetBondSkillConfig != null)
            {
                return TbPetBondSkillConfig;
            }

            ByteBuf buf = loadConfigByte("pet_tbpetbondskillconfig");
            if (buf == null)
            {
                return null;
            }
            TbPetBondSkillConfig = new TbPetBondSkillConfig(buf);
            return TbPetBondSkillConfig;
        }
        /// <summary>
        /// This is the base table of the draw box wish group. The pool and redeem tables below are
        /// fetched separately.
        /// </summary>
        public TbDrawBoxWishBaseConfig GetTbDrawBoxWishBaseConfig()
        {
            if (TbDrawBoxWishBaseConfig != null)
            {
                return TbDrawBoxWishBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishBaseConfig = new TbDrawBoxWishBaseConfig(buf);
            return TbDrawBoxWishBaseConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbdrawboxwishtinypoolconfig.bytes.
        /// </summary>
        public TbDrawBoxWishTinyPoolConfig GetTbDrawBoxWishTinyPoolConfig()
        {
            if (TbDrawBoxWishTinyPoolConfig != null)
            {
                return TbDrawBoxWishTinyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishtinypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishTinyPoolConfig = new TbDrawBoxWishTinyPoolConfig(buf);
            return TbDrawBoxWishTinyPoolConfig;
        }
        /// <summary>
        /// This table is loaded independently of the other wish pools, so each pool can be null on
        /// its own.
        /// </summary>
        public TbDrawBoxWishHopePoolConfig GetTbDrawBoxWishHopePoolConfig()
        {
            if (TbDrawBoxWishHopePoolConfig != null)
            {
                return TbDrawBoxWishHopePoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishhopepoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishHopePoolConfig = new TbDrawBoxWishHopePoolConfig(buf);
            return TbDrawBoxWishHopePoolConfig;
        }
        /// <summary>
        /// This is the key pool table. A missing asset logs an error in loadConfigByte, and null
        /// comes back here.
        /// </summary>
        public TbDrawBoxWishKeyPoolConfig GetTbDrawBoxWishKeyPoolConfig()
        {
            if (TbDrawBoxWishKeyPoolConfig != null)
            {
                return TbDrawBoxWishKeyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishkeypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishKeyPoolConfig = new TbDrawBoxWishKeyPoolConfig(buf);
            return TbDrawBoxWishKeyPoolConfig;
        }
        /// <summary>
        /// The type name has a lowercase "gold", and the asset key is all lowercase:
        /// active_tbdrawboxwishgoldpoolconfig.
        /// </summary>
        public TbDrawBoxWishgoldPoolConfig GetTbDrawBoxWishgoldPoolConfig()
        {
            if (TbDrawBoxWishgoldPoolConfig != null)
            {
                return TbDrawBoxWishgoldPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishgoldpoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishgoldPoolConfig = new TbDrawBoxWishgoldPoolConfig(buf);
            return TbDrawBoxWishgoldPoolConfig;
        }
        /// <summary>
        /// This table stays cached across Reset. Only destroyTable clears it.
        /// </summary>
        public TbDrawBoxWishRedeemMartConfig GetTbDrawBoxWishRedeemMartConfig()
        {
            if (TbDrawBoxWishRedeemMartConfig != null)
            {
                return TbDrawBoxWishRedeemMartConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishredeemmartconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishRedeemMartConfig = new TbDrawBoxWishRedeemMartConfig(buf);
            return TbDrawBoxWishRedeemMartConfig;
        }
        /// <summary>
        /// This is the first of the "diff cost" wish tables. They have keys and fields separate
        /// from the plain wish tables above.
        /// </summary>
        public TbDrawBoxWishDiffCostBaseConfig GetTbDrawBoxWishDiffCostBaseConfig()
        {
            if (TbDrawBoxWishDiffCostBaseConfig != null)
            {
                return TbDrawBoxWishDiffCostBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcostbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostBaseConfig = new TbDrawBoxWishDiffCostBaseConfig(buf);
            return TbDrawBoxWishDiffCostBaseConfig;
        }
        /// <summary>
        /// The key is active_tbdrawboxwishdiffcosttinypoolconfig. It is distinct from the plain
        /// tiny pool key and is loaded on its own.
        /// </summary>
        public TbDrawBoxWishDiffCostTinyPoolConfig GetTbDrawBoxWishDiffCostTinyPoolConfig()
        {
            if (TbDrawBoxWishDiffCostTinyPoolConfig != null)
            {
                return TbDrawBoxWishDiffCostTinyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcosttinypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostTinyPoolConfig = new TbDrawBoxWishDiffCostTinyPoolConfig(buf);
            return TbDrawBoxWishDiffCostTinyPoolConfig;
        }
        /// <summary>
        /// A null return is not cached, so the next call repeats the file or bundle lookup.
        /// </summary>
        public TbDrawBoxWishDiffCostHopePoolConfig GetTbDrawBoxWishDiffCostHopePoolConfig()
        {
            if (TbDrawBoxWishDiffCostHopePoolConfig != null)
            {
                return TbDrawBoxWishDiffCostHopePoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcosthopepoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostHopePoolConfig = new TbDrawBoxWishDiffCostHopePoolConfig(buf);
            return TbDrawBoxWishDiffCostHopePoolConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbdrawboxwishdiffcostkeypoolconfig.bytes.
        /// </summary>
        public TbDrawBoxWishDiffCostKeyPoolConfig GetTbDrawBoxWishDiffCostKeyPoolConfig()
        {
            if (TbDrawBoxWishDiffCostKeyPoolConfig != null)
            {
                return TbDrawBoxWishDiffCostKeyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcostkeypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostKeyPoolConfig = new TbDrawBoxWishDiffCostKeyPoolConfig(buf);
            return TbDrawBoxWishDiffCostKeyPoolConfig;
        }
        /// <summary>
        /// This follows the same lowercase "gold" pattern as the plain gold pool table, with
        /// "diffcost" inserted in the key.
        /// </summary>
        public TbDrawBoxWishDiffCostgoldPoolConfig GetTbDrawBoxWishDiffCostgoldPoolConfig()
        {
            if (TbDrawBoxWishDiffCostgoldPoolConfig != null)
            {
                return TbDrawBoxWishDiffCostgoldPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcostgoldpoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostgoldPoolConfig = new TbDrawBoxWishDiffCostgoldPoolConfig(buf);
            return TbDrawBoxWishDiffCostgoldPoolConfig;
        }
        /// <summary>
        /// This is the last table in the wish group. Like the rest, it is built once and reused
        /// until destroyTable runs.
        /// </summary>
        public TbDrawBoxWishDiffCostRedeemMartConfig GetTbDrawBoxWishDiffCostRedeemMartConfig()
        {
            if (TbDrawBoxWishDiffCostRedeemMartConfig != null)
            {
                return TbDrawBoxWishDiffCostRedeemMartConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbdrawboxwishdiffcostredeemmartconfig");
            if (buf == null)
            {
                return null;
            }
            TbDrawBoxWishDiffCostRedeemMartConfig = new TbDrawBoxWishDiffCostRedeemMartConfig(buf);
            return TbDrawBoxWishDiffCostRedeemMartConfig;
        }
        /// <summary>
        /// This is the base table of the five char group under "active_". Its pool tables load
        /// separately.
        /// </summary>
        public TbFiveCharConfig GetTbFiveCharConfig()
        {
            if (TbFiveCharConfig != null)
            {
                return TbFiveCharConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfivecharconfig");
            if (buf == null)
            {
                return null;
            }
            TbFiveCharConfig = new TbFiveCharConfig(buf);
            return TbFiveCharConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tbfivechartinypoolconfig.bytes.
        /// </summary>
        public TbFiveCharTinyPoolConfig GetTbFiveCharTinyPoolConfig()
        {
            if (TbFiveCharTinyPoolConfig != null)
            {
                return TbFiveCharTinyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfivechartinypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbFiveCharTinyPoolConfig = new TbFiveCharTinyPoolConfig(buf);
            return TbFiveCharTinyPoolConfig;
        }
        /// <summary>
        /// This table is independent of the wish group's hope pool, with a different key and field.
        /// </summary>
        public TbFiveCharHopePoolConfig GetTbFiveCharHopePoolConfig()
        {
            if (TbFiveCharHopePoolConfig != null)
            {
                return TbFiveCharHopePoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfivecharhopepoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbFiveCharHopePoolConfig = new TbFiveCharHopePoolConfig(buf);
            return TbFiveCharHopePoolConfig;
        }
        /// <summary>
        /// This table returns null if its asset is missing, without affecting the other five char
        /// tables.
        /// </summary>
        public TbFiveCharKeyPoolConfig GetTbFiveCharKeyPoolConfig()
        {
            if (TbFiveCharKeyPoolConfig != null)
            {
                return TbFiveCharKeyPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbfivecharkeypoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbFiveCharKeyPoolConfig = new TbFiveCharKeyPoolConfig(buf);
            return TbFiveCharKeyPoolConfig;
        }
        /// <summary>
        /// This is the first of four "legacy of the lost" tables under "active_".
        /// </summary>
        public TbLegacyOfTheLostBaseConfig GetTbLegacyOfTheLostBaseConfig()
        {
            if (TbLegacyOfTheLostBaseConfig != null)
            {
                return TbLegacyOfTheLostBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblegacyofthelostbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbLegacyOfTheLostBaseConfig = new TbLegacyOfTheLostBaseConfig(buf);
            return TbLegacyOfTheLostBaseConfig;
        }
        /// <summary>
        /// The key is active_tblegacyofthelostrankconfig, the whole type name lowercased.
        /// </summary>
        public TbLegacyOfTheLostRankConfig GetTbLegacyOfTheLostRankConfig()
        {
            if (TbLegacyOfTheLostRankConfig != null)
            {
                return TbLegacyOfTheLostRankConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblegacyofthelostrankconfig");
            if (buf == null)
            {
                return null;
            }
            TbLegacyOfTheLostRankConfig = new TbLegacyOfTheLostRankConfig(buf);
            return TbLegacyOfTheLostRankConfig;
        }
        /// <summary>
        /// This table loads only on request. Fetching the base table does not load it.
        /// </summary>
        public TbLegacyOfTheLostPoolConfig GetTbLegacyOfTheLostPoolConfig()
        {
            if (TbLegacyOfTheLostPoolConfig != null)
            {
                return TbLegacyOfTheLostPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblegacyofthelostpoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbLegacyOfTheLostPoolConfig = new TbLegacyOfTheLostPoolConfig(buf);
            return TbLegacyOfTheLostPoolConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/active_tblegacyofthelostrandconfig.bytes.
        /// </summary>
        public TbLegacyOfTheLostRandConfig GetTbLegacyOfTheLostRandConfig()
        {
            if (TbLegacyOfTheLostRandConfig != null)
            {
                return TbLegacyOfTheLostRandConfig;
            }

            ByteBuf buf = loadConfigByte("active_tblegacyofthelostrandconfig");
            if (buf == null)
            {
                return null;
            }
            TbLegacyOfTheLostRandConfig = new TbLegacyOfTheLostRandConfig(buf);
            return TbLegacyOfTheLostRandConfig;
        }
        /// <summary>
        /// This is the base table of the luck rockets pair. The pool table is a separate load.
        /// </summary>
        public TbLuckRocketsBaseConfig GetTbLuckRocketsBaseConfig()
        {
            if (TbLuckRocketsBaseConfig != null)
            {
                return TbLuckRocketsBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbluckrocketsbaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbLuckRocketsBaseConfig = new TbLuckRocketsBaseConfig(buf);
            return TbLuckRocketsBaseConfig;
        }
        /// <summary>
        /// A failed load leaves this field null, and every later call retries it.
        /// </summary>
        public TbLuckRocketsPoolConfig GetTbLuckRocketsPoolConfig()
        {
            if (TbLuckRocketsPoolConfig != null)
            {
                return TbLuckRocketsPoolConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbluckrocketspoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbLuckRocketsPoolConfig = new TbLuckRocketsPoolConfig(buf);
            return TbLuckRocketsPoolConfig;
        }
        /// <summary>
        /// This is the first of two shovel-for-treasure tables under "active_".
        /// </summary>
        public TbShovelForTreasureBaseConfig GetTbShovelForTreasureBaseConfig()
        {
            if (TbShovelForTreasureBaseConfig != null)
            {
                return TbShovelForTreasureBaseConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbshovelfortreasurebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbShovelForTreasureBaseConfig = new TbShovelForTreasureBaseConfig(buf);
            return TbShovelForTreasureBaseConfig;
        }
        /// <summary>
        /// The key repeats "treasure" as the type name does:
        /// active_tbshovelfortreasuretreasureconfig.
        /// </summary>
        public TbShovelForTreasureTreasureConfig GetTbShovelForTreasureTreasureConfig()
        {
            if (TbShovelForTreasureTreasureConfig != null)
            {
                return TbShovelForTreasureTreasureConfig;
            }

            ByteBuf buf = loadConfigByte("active_tbshovelfortreasuretreasureconfig");
            if (buf == null)
            {
                return null;
            }
            TbShovelForTreasureTreasureConfig = new TbShovelForTreasureTreasureConfig(buf);
            return TbShovelForTreasureTreasureConfig;
        }
        /// <summary>
        /// This key is under "item_". It is the first of five equip force tables, each cached
        /// separately.
        /// </summary>
        public TbEquipForceBaseConfig GetTbEquipForceBaseConfig()
        {
            if (TbEquipForceBaseConfig != null)
            {
                return TbEquipForceBaseConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbequipforcebaseconfig");
            if (buf == null)
            {
                return null;
            }
            TbEquipForceBaseConfig = new TbEquipForceBaseConfig(buf);
            return TbEquipForceBaseConfig;
        }
        /// <summary>
        /// This table loads independently of the base table, so callers must null-check each one.
        /// </summary>
        public TbEquipForceLimitConfig GetTbEquipForceLimitConfig()
        {
            if (TbEquipForceLimitConfig != null)
            {
                return TbEquipForceLimitConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbequipforcelimitconfig");
            if (buf == null)
            {
                return null;
            }
            TbEquipForceLimitConfig = new TbEquipForceLimitConfig(buf);
            return TbEquipForceLimitConfig;
        }
        /// <summary>
        /// In loose mode this reads ExcelGeneral/item_tbequipforcecostconfig.bytes.
        /// </summary>
        public TbEquipForceCostConfig GetTbEquipForceCostConfig()
        {
            if (TbEquipForceCostConfig != null)
            {
                return TbEquipForceCostConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbequipforcecostconfig");
            if (buf == null)
            {
                return null;
            }
            TbEquipForceCostConfig = new TbEquipForceCostConfig(buf);
            return TbEquipForceCostConfig;
        }
        /// <summary>
        /// This table is separate from the attribute pool table below. Each can be present without
        /// the other.
        /// </summary>
        public TbEquipForceAttrRandConfig GetTbEquipForceAttrRandConfig()
        {
            if (TbEquipForceAttrRandConfig != null)
            {
                return TbEquipForceAttrRandConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbequipforceattrrandconfig");
            if (buf == null)
            {
                return null;
            }
            TbEquipForceAttrRandConfig = new TbEquipForceAttrRandConfig(buf);
            return TbEquipForceAttrRandConfig;
        }
        /// <summary>
        /// This is the last table getter. A new table needs a field, a getter like this one, and
        /// lines in TranslateText and destroyTable.
        /// </summary>
        public TbEquipForceAttrPoolConfig GetTbEquipForceAttrPoolConfig()
        {
            if (TbEquipForceAttrPoolConfig != null)
            {
                return TbEquipForceAttrPoolConfig;
            }

            ByteBuf buf = loadConfigByte("item_tbequipforceattrpoolconfig");
            if (buf == null)
            {
                return null;
            }
            TbEquipForceAttrPoolConfig = new TbEquipForceAttrPoolConfig(buf);
            return TbEquipForceAttrPoolConfig;
        }


        /// <summary>
        /// Nulls all the table fields declared above, so every getter reloads from bytes on its
        /// next call. It does not touch res or the headdress index.
        /// </summary>
        private void destroyTable()
        {
            this.TbStudySkillConfig = null;
            this.TbSkillConfig = null;
            this.TbTechConfig = null;
            this.TbAccessoryConfig = null;
            this.TbChatBoxConfig = null;
            this.TbCollectionConfig = null;
            this.TbGmCommandConfig = null;
            this.TbGmMainConfig = null;
            this.TbGmPetEffectConfig = null;
            this.TbGmHeaddressConfig = null;
            this.TbWarpConfig = null;
            this.TbWorldMapConfig = null;
            this.TbWorldMapInfoConfig = null;
            this.TbMapInfoConfig = null;
            this.TbNpcMirrorConfig = null;
            this.TbPefectPetMatConfig = null;
            this.TbPetMatConfig = null;
            this.TbSeConfig = null;
            this.TbBgmConfig = null;
            this.TbMissionCheckConfig = null;
            this.TbMissionInfoConfig = null;
            this.TbMissionMainConfig = null;
            this.TbMissionMain2Config = null;
            this.TbMissionCodeConfig = null;
            this.TbMissionStepInfoConfig = null;
            this.TbRaceRelationshipConfig = null;
            this.TbNamePreConfig = null;
            this.TbNameMidConfig = null;
            this.TbNameEndConfig = null;
            this.TbHpMpPoolNoticeConfig = null;
            this.TbItemConfig = null;
            this.TbItemTypeConfig = null;
            this.TbItemResourceConfig = null;
            this.TbCurrencyTypeConfig = null;
            this.TbPetMutationHeloConfig = null;
            this.TbFrameColorConfig = null;
            this.TbAnimatorMirrorConfig = null;
            this.TbChannelConfig = null;
            this.TbHaloConfig = null;
            this.TbAnimationOffectConfig = null;
            this.TbTitleBackgroundWidthConfig = null;
            this.TbMapBgmConfig = null;
            this.TbTrustBaseConfig = null;
            this.TbTrustRandItemConfig = null;
            this.TbTrustRandPetConfig = null;
            this.TbTrustTaskNpcConfig = null;
            this.TbAreaBaseConfig = null;
            this.TbHeaddressFrameConfig = null;
            this.TbModelChangeFrameConfig = null;
            this.TbRidePetSkinConfig = null;
            this.TbRoleHaloConfig = null;
            this.TbRoleBankBaseConfig = null;
            this.TbRoleBankNpcListConfig = null;
            this.TbAccountBankBaseConfig = null;
            this.TbPetBookConfig = null;
            this.TbRecipeBestItemConfig = null;
            this.TbCommEnemyConfig = null;
            this.TbEnemyTalkConfig = null;
            this.TbCommEnemyBaseConfig = null;
            this.TbEnemyGroupConfig = null;
            this.TbCommTechConfig = null;
            this.TbCommSkillConfig = null;
            this.TbSkillExpConfig = null;
            this.TbSkillLvConfig = null;
            this.TbTechAreaConfig = null;
            this.TbJobsConfig = null;
            this.TbMsgConfig = null;
            this.TbNpcConfig = null;
            this.TbDungeonNpcConfig = null;
            this.TbBossNpcConfig = null;
            this.TbLuaNpcConfig = null;
            this.TbEncountConfig = null;
            this.TbDungeonEncountConfig = null;
            this.TbCommonWarpConfig = null;
            this.TbMapEffectConfig = null;
            this.TbDungeonConfig = null;
            this.TbNewMapSetConfig = null;
            this.TbTitleNameConfig = null;
            this.TbTitleConfig = null;
            this.TbExpConfig = null;
            this.TbRechargeBaseConfig = null;
            this.TbRechargeConfig = null;
            this.TbRechargeShopConfig = null;
            this.TbPetResetPriceConfig = null;
            this.TbPetResetBaseConfig = null;
            this.TbPetResetRateConfig = null;
            this.TbPetDamageConfig = null;
            this.TbPetAttributeBounsConfig = null;
            this.TbPetAdvAttrBaseConfig = null;
            this.TbPetAdvAttrAListConfig = null;
            this.TbPetAdvAttrAPoolConfig = null;
            this.TbPetPotentialBaseConfig = null;
            this.TbPetPotentialAttrConfig = null;
            this.TbVipCardConfig = null;
            this.TbAdvVipCardConfig = null;
            this.TbNew7DayScoreAwardConfig = null;
            this.TbNew7DayDayTaskInfoConfig = null;
            this.TbCommonRewardConfig = null;
            this.TbDungeonEnterConfig = null;
            this.TbPetSacrificeBaseConfig = null;
            this.TbPetSoltRandPoolConfig = null;
            this.TbPetJKPoolListConfig = null;
            this.TbPetYKPoolListConfig = null;
            this.TbPetPKPoolListConfig = null;
            this.TbPetDrowPoolListConfig = null;
            this.TbFirstRechargeConfig = null;
            this.TbTotalRechargeBaseConfig = null;
            this.TbTotalRechargeConfig = null;
            this.TbInvestConfig = null;
            this.TbLayerBoxBaseConfig = null;
            this.TbLayerBoxLayerConfig = null;
            this.TbEasterEggBaseConfig = null;
            this.TbEasterEggLayerConfig = null;
            this.TbEasterEggShopConfig = null;
            this.TbFamilyExpandConfig = null;
            this.TbFamilyBaseConfig = null;
            this.TbFamilyLevelConfig = null;
            this.TbFamilyTrialPublicConfig = null;
            this.TbFamilyTrialMemberConfig = null;
            this.TbFamilyBrawlConfig = null;
            this.TbFamilyTrialBossConfig = null;
            this.TbFruityBoxBaseConfig = null;
            this.TbFruityBoxFruityConfig = null;
            this.TbFruityBoxLuckyConfig = null;
            this.TbFruityBoxLayoutConfig = null;
            this.TbFruityBoxShopConfig = null;
            this.TbGemBaseConfig = null;
            this.TbGemLvIdsConfig = null;
            this.TbGemCostConfig = null;
            this.TbMagicDamageBaseConfig = null;
            this.TbMagicDamageCalConfig = null;
            this.TbApexBaseConfig = null;
            this.TbApexWeekRankConfig = null;
            this.TbApexSeadRankConfig = null;
            this.TbApexShopConfig = null;
            this.TbCivilianBaseConfig = null;
            this.TbCivilianWeekRankConfig = null;
            this.TbCivilianSeadRankConfig = null;
            this.TbCivilianShopConfig = null;
            this.TbCivilianPetLimitConfig = null;
            this.TbFlashSaleConfig = null;
            this.TbFlashLimitConfig = null;
            this.TbFlashBaseConfig = null;
            this.TbPetBondAttrConfig = null;
            this.TbPetBondPetConfig = null;
            this.TbPetBondSkillConfig = null;
            this.TbDrawBoxWishBaseConfig = null;
            this.TbDrawBoxWishTinyPoolConfig = null;
            this.TbDrawBoxWishHopePoolConfig = null;
            this.TbDrawBoxWishKeyPoolConfig = null;
            this.TbDrawBoxWishgoldPoolConfig = null;
            this.TbDrawBoxWishRedeemMartConfig = null;
            this.TbDrawBoxWishDiffCostBaseConfig = null;
            this.TbDrawBoxWishDiffCostTinyPoolConfig = null;
            this.TbDrawBoxWishDiffCostHopePoolConfig = null;
            this.TbDrawBoxWishDiffCostKeyPoolConfig = null;
            this.TbDrawBoxWishDiffCostgoldPoolConfig = null;
            this.TbDrawBoxWishDiffCostRedeemMartConfig = null;
            this.TbFiveCharConfig = null;
            this.TbFiveCharTinyPoolConfig = null;
            this.TbFiveCharHopePoolConfig = null;
            this.TbFiveCharKeyPoolConfig = null;
            this.TbLegacyOfTheLostBaseConfig = null;
            this.TbLegacyOfTheLostRankConfig = null;
            this.TbLegacyOfTheLostPoolConfig = null;
            this.TbLegacyOfTheLostRandConfig = null;
            this.TbLuckRocketsBaseConfig = null;
            this.TbLuckRocketsPoolConfig = null;
            this.TbShovelForTreasureBaseConfig = null;
            this.TbShovelForTreasureTreasureConfig = null;
            this.TbEquipForceBaseConfig = null;
            this.TbEquipForceLimitConfig = null;
            this.TbEquipForceCostConfig = null;
            this.TbEquipForceAttrRandConfig = null;
            this.TbEquipForceAttrPoolConfig = null;
        }

        /// <summary>
        /// Runs the base initialization first. Then it loads the bundle named by
        /// FileUtil.ExcelConfigABName through ResourceManager and takes a reference on it. If the
        /// bundle is missing, an error is logged and res stays null. Loads in bundle mode then
        /// return null, while loose-file mode still works.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            res = ResourceManager.Instance.LoadResByABName(FileUtil.ExcelConfigABName);
            if (res != null)
            {
                // This AddReference is paired with SubReference in OnDestroy, and removing either
                // side unbalances the bundle's reference count.
                res.AddReference();
            }
            else
            {
                // The log text says the config asset bundle was not found and then gives its name.
                Log.Error("没有找到配置文件AB：" + FileUtil.ExcelConfigABName);
            }
        }

        /// <summary>
        /// Left empty, so cached tables, the bundle reference and the headdress index all stay as
        /// they are across a disconnect.
        /// </summary>
        protected override void OnDisConnect()
        {
        }

        /// <summary>
        /// Releases the bundle reference taken in OnInit. The cached table fields are not cleared
        /// here.
        /// </summary>
        protected override void OnDestroy()
        {
            if (res != null)
            {
                // This runs only if OnInit obtained the bundle, which matches the only case where
                // AddReference was called.
                res.SubReference();
            }
            // Setting res to null makes later loads in bundle mode return null instead of reading
            // from a released bundle.
            res = null;
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public ByteBuf loadConfigByte(string fileName)
        {
            // buf stays null unless one of the two sources supplies bytes. The single check at the
            // end turns the outcome into either a new ByteBuf or a null return.
            byte[] buf = null;

            // The mode depends on a marker file named 我要读取配表, whose name is appended as is to
            // FileUtil.DataPath. The check runs on every call, so creating or deleting the file at
            // runtime changes where tables not yet cached are read from. Tables already cached are
            // unaffected.
            if (File.Exists(FileUtil.DataPath + "我要读取配表"))
            {
                //非二进制文件读取配置 临时用
                var path = FileUtil.DataPath + "/ExcelGeneral/" + fileName + ".bytes";

                // Example: fileName "skill_tbskillconfig" gives DataPath +
                // "/ExcelGeneral/skill_tbskillconfig.bytes". If that file is missing, an error is
                // logged and null is returned, and the bundle is never tried as a fallback.
                if (File.Exists(path))
                {
                    // Reads the whole file into memory in one call. The bytes are wrapped below
                    // without any further checks.
                    buf = File.ReadAllBytes(path);
                }
                else
                {
                    Log.Error("Can't find config file:" + path);
                }
            }
            else
            {
                // Bundle mode needs the res loaded in OnInit. When res is null this returns at
                // once without logging, relying on the error OnInit already wrote.
                if (res == null)
                {
                    return null;
                }

                var assetName = fileName;
                // The asset name is fileName with no extension added. TextAsset.bytes supplies the
                // asset's raw content.
                var textAsset = res.GetAsset<TextAsset>(assetName);
                if (textAsset != null)
                {
                    buf = textAsset.bytes;
                }
                else
                {
                    // A missing asset logs its name and falls through to the final null return.
                    Log.Error("Can't find config:" + assetName + " in Config AB...");
                }
            }

            if (buf != null)
            {
                // This wraps the raw bytes for the table constructors, which read their data from
                // the ByteBuf.
                return new ByteBuf(buf);
            }

            return null;
        }
        
        /// <summary>
        /// Maps each headdress frame row's Grano value, cast to uint, to that row. It is built on
        /// the first lookup and kept afterwards; neither Reset nor destroyTable clears it.
        /// </summary>
        Dictionary<uint, HeaddressFrameConfig> dicHeaddressConfig;
        /// <summary>
        /// Builds the index on the first call by walking DataList once, then answers every lookup
        /// with a dictionary probe instead of a scan. Example: rows with Grano 3 and 7 give keys 3u
        /// and 7u. Then GetHeaddressFrameConfig(7) returns the second row and
        /// GetHeaddressFrameConfig(5) returns null.
        /// </summary>
        public HeaddressFrameConfig GetHeaddressFrameConfig(uint accessoryAnimId)
        {
            if (dicHeaddressConfig == null)
            {
                // Precondition: GetTbHeaddressFrameConfig must return a table on this first call,
                // because its DataList is read right away without a null test.
                dicHeaddressConfig = new Dictionary<uint, HeaddressFrameConfig>();
                var t = GetTbHeaddressFrameConfig();

                // The row count is read once before the loop. All rows are copied into the
                // dictionary in list order.
                for (int i = 0, len = t.DataList.Count; i < len; i++)
                {
                    var item = t.DataList[i];
                    // Uses the indexer instead of Add, so duplicate Grano values do not throw and
                    // the last row in DataList wins. Example: if rows at index 2 and 9 both have
                    // Grano 4, key 4u maps to row 9.
                    dicHeaddressConfig[(uint)item.Grano] = item;
                }
            }

            HeaddressFrameConfig data;
            // TryGetValue yields null for an unknown id without throwing, so callers only need a
            // null check.
            if (dicHeaddressConfig.TryGetValue(accessoryAnimId, out data))
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// Clears the 24 cached tables listed here so their getters reload from bytes next time.
        /// Fields not listed, such as TbGmPetEffectConfig, TbMapInfoConfig and every table declared
        /// after TbHpMpPoolNoticeConfig, keep their instances. res and the headdress index are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            this.TbStudySkillConfig = null;
            this.TbSkillConfig = null;
            this.TbTechConfig = null;
            this.TbAccessoryConfig = null;
            this.TbChatBoxConfig = null;
            this.TbCollectionConfig = null;
            this.TbGmCommandConfig = null;
            this.TbGmMainConfig = null;
            this.TbWarpConfig = null;
            this.TbWorldMapConfig = null;
            this.TbWorldMapInfoConfig = null;
            this.TbNpcMirrorConfig = null;
            this.TbPefectPetMatConfig = null;
            this.TbPetMatConfig = null;
            this.TbSeConfig = null;
            this.TbBgmConfig = null;
            this.TbMissionCheckConfig = null;
            this.TbMissionInfoConfig = null;
            this.TbMissionMainConfig = null;
            this.TbRaceRelationshipConfig = null;
            this.TbNamePreConfig = null;
            this.TbNameMidConfig = null;
            this.TbNameEndConfig = null;
            this.TbHpMpPoolNoticeConfig = null;
        }
    }
}
