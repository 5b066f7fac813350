/*
 * Keeps one course's upgrade levels in localUpgradeDict, keyed by the localUpgradeSet enum, beside
 * fixed tables of per-kind effect sizes, unit text and label templates for nineteen language
 * codes. Awake runs once per instance: it maps the label tables to their language codes, gives
 * every enum member a level of 0, and records the upgradeBox of each direct child. OnPrestige
 * zeroes all levels, then resets the sibling clonesScript and courseScript and each recorded box.
 * On a breaker prestige it also turns MovementBox into the emergency-lights upgrade. OnPrestige
 * and updateAllBoxes both depend on Awake having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Per-course upgrade state. It holds each upgrade's level and the per-level effect size, builds
/// the localised label tables, and resets the course, its clones and its upgrade boxes on prestige.
/// </summary>
// Wakes before the singletons (-50), whose Awake may pay clones from the level table (VmanScript).
[DefaultExecutionOrder(-60)]
public class localUpgrades : MonoBehaviour
{
    public bool init = true;
	/// <summary>
	/// Assigned in the Inspector rather than found among the children. Only the breaker-prestige
	/// branch of OnPrestige uses it, and that branch dereferences it directly, so the field must be
	/// set before a breaker prestige.
	/// </summary>
	[SerializeField] private upgradeBox MovementBox;
	/// <summary>
	/// Filled once in Awake with the upgradeBox of each direct child, in sibling order; OnPrestige
	/// and updateAllBoxes walk it. A child without an upgradeBox adds a null entry, and both loops
	/// then throw NullReferenceException when they reach it, so every direct child must carry one.
	/// </summary>
	private List<upgradeBox> ChildBoxes = new List<upgradeBox>();

	/// <summary>
	/// Current level of each upgrade kind on this course. It starts empty; Awake adds every enum
	/// member at 0 and OnPrestige sets them all back to 0, so after Awake an indexer read finds
	/// every kind.
	/// </summary>
	public Dictionary<localUpgradeSet, double> localUpgradeDict = new Dictionary<localUpgradeSet, double>();
	/// <summary>
	/// Effect size per level for eight of the fourteen kinds. Kinds such as Movement, prestige,
	/// activateNextBreakerLights and DUMMY_cloneCountPlural have no entry, so reading them with the
	/// indexer throws KeyNotFoundException, while TryGetValue returns false.
	/// </summary>
	public Dictionary<localUpgradeSet, double> localUpgradeEffectDict = new Dictionary<localUpgradeSet, double>()
	{
		{ localUpgradeSet.cloneCount, 1 },
		{ localUpgradeSet.cashPerLoop, 1 },
		{ localUpgradeSet.fastCloneChance, 5 },
		{ localUpgradeSet.bigCloneChance, 5 },
		{ localUpgradeSet.cloneMult, 0.1 },
		{ localUpgradeSet.GreenCloneRewardBase, 1 },
		{ localUpgradeSet.moreWatts, 100 },
		{ localUpgradeSet.baseRP, 1 },
	};
	/// <summary>
	/// Unit text per kind, with a trailing space wherever it is non-empty: "x " for the multiplier
	/// kinds, "% " for the two chance kinds and moreWatts, and empty text for the rest. It has
	/// thirteen entries; enableCloneDustGeneration is the one member with no key here.
	/// </summary>
	public Dictionary<localUpgradeSet, string> localUpgradeSymbolDict = new Dictionary<localUpgradeSet, string>()
	{
		{localUpgradeSet.GLOBAL, "" },
		{ localUpgradeSet.Movement, "" },
		{ localUpgradeSet.cloneCount, "" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "" },
		{ localUpgradeSet.cashPerLoop, "x " },
		{ localUpgradeSet.fastCloneChance, "% " },
		{ localUpgradeSet.bigCloneChance, "% " },
		{ localUpgradeSet.prestige, "" },
		{ localUpgradeSet.cloneMult, "x " },
		{ localUpgradeSet.GreenCloneRewardBase, "x " },
		{ localUpgradeSet.activateNextBreakerLights, "" },
		{ localUpgradeSet.moreWatts, "% " },
		{ localUpgradeSet.baseRP, "x " },
	};

	/// <summary>
	/// Members take implicit values in declaration order, from GLOBAL = 0 to baseRP = 13. Awake
	/// walks them with Enum.GetValues, so a member added here gets a level entry automatically, but
	/// it gets no effect size, unit text or labels until it is added to those tables.
	/// </summary>
	public enum localUpgradeSet
	{
		GLOBAL,
		Movement,
		cloneCount,
		cashPerLoop,
		fastCloneChance,
		bigCloneChance,
		prestige,
		cloneMult,
		/// <summary>
		/// Not a purchasable kind in its own right. In every label table it holds the plural form
		/// of the cloneCount template, and it has no effect-size entry, yet Awake still gives it a
		/// level like any other member.
		/// </summary>
		DUMMY_cloneCountPlural,
		GreenCloneRewardBase,
		activateNextBreakerLights,
		enableCloneDustGeneration,
		moreWatts,
		baseRP,
	}

	/// <summary>
	/// Stays null until Awake runs. Awake fills it with references to the table fields below, not
	/// copies, so a change made through either path shows in both. Keys use the default
	/// case-sensitive ordinal comparer, so "zh-Hant" and "zh-hant" would be different keys.
	/// </summary>
	public Dictionary<string, Dictionary<localUpgradeSet, string>> upgradeLocalisations;

	/// <summary>
	/// Label templates in which {0} is the composite-format slot for the value. Each table covers
	/// the same twelve kinds, and none covers GLOBAL or Movement. The prestige,
	/// activateNextBreakerLights and enableCloneDustGeneration labels have no slot, so formatting
	/// them with a value leaves the text unchanged. Example: string.Format("{0}x base reward", 3)
	/// gives "3x base reward".
	/// </summary>
	public Dictionary<localUpgradeSet, string> ENlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
    {
		{ localUpgradeSet.cloneCount, "{0} Clone" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Clones" },
		{ localUpgradeSet.cashPerLoop, "{0}x base reward" },
		{ localUpgradeSet.fastCloneChance, "{0}% clone speed increase chance" },
		{ localUpgradeSet.bigCloneChance, "{0}% clone size increase chance" },
		{ localUpgradeSet.prestige, "Boost all previous courses" },
		{ localUpgradeSet.cloneMult, "{0}x clone reward multiplier" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x green clone gp reward" },
		{ localUpgradeSet.activateNextBreakerLights, "Activate the next set of emergency lights" },
		{ localUpgradeSet.enableCloneDustGeneration, "Enable Clone Dust generation on this course" },
		{ localUpgradeSet.moreWatts, "{0}% additional watts" },
		{ localUpgradeSet.baseRP, "{0}x red clone rp reward" },
	};

	/// <summary>
	/// Registered under "en-pir" in Awake. It has the same twelve keys as the English table, with
	/// reworded text.
	/// </summary>
	public Dictionary<localUpgradeSet, string> EN_PIRlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Crewmate" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Crewmates" },
		{ localUpgradeSet.cashPerLoop, "{0}x base plunder" },
		{ localUpgradeSet.fastCloneChance, "{0}% Crew limberness chance" },
		{ localUpgradeSet.bigCloneChance, "{0}% Crew weight chance" },
		{ localUpgradeSet.prestige, "Enrich th' old plundering-grounds" },
		{ localUpgradeSet.cloneMult, "{0} crew plunder multiplier" },
		{ localUpgradeSet.GreenCloneRewardBase, "Seasick crewmates plunder {0}x GP" },
		{ localUpgradeSet.activateNextBreakerLights, "Light the next batch o' lanterns" },
		{ localUpgradeSet.enableCloneDustGeneration, "Collect Dust o' Crew in these plundering grounds" },
		{ localUpgradeSet.moreWatts, "{0}% additional watts" },
		{ localUpgradeSet.baseRP, "{0}x red clone RP reward" },
	};

	/// <summary>
	/// Registered under "es". Like every table, each template with a value keeps exactly one {0}
	/// slot, so callers pass the same single argument whatever the language.
	/// </summary>
	public Dictionary<localUpgradeSet, string> ESlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Clon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Clones" },
		{ localUpgradeSet.cashPerLoop, "{0}x recompensa base" },
		{ localUpgradeSet.fastCloneChance, "{0}% prob. de aumento de velocidad" },
		{ localUpgradeSet.bigCloneChance, "{0}% prob. de aumento de tamano" },
		{ localUpgradeSet.prestige, "Mejora a todos los multiplicadores anteriores" },
		{ localUpgradeSet.cloneMult, "{0}x multiplicador de recompensa de los clones" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x Recompensa de clones verdes" },
		{ localUpgradeSet.activateNextBreakerLights, "Activar el siguiente conjunto de luces de emergencia" },
		{ localUpgradeSet.enableCloneDustGeneration, "Activar generación de polvo de clones en este recorrido" },
		{ localUpgradeSet.moreWatts, "{0}% watts adicionales" },
		{ localUpgradeSet.baseRP, "{0}x recompensa de PR clon rojo" },
	};

	/// <summary>
	/// Registered under "pt". Its singular and plural cloneCount templates differ only by the
	/// trailing "s", as in the English table.
	/// </summary>
	public Dictionary<localUpgradeSet, string> PTlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Clone" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Clones" },
		{ localUpgradeSet.cashPerLoop, "{0}x recompensa base" },
		{ localUpgradeSet.fastCloneChance, "{0}% de chance de aumento de velocidade dos clone" },
		{ localUpgradeSet.bigCloneChance, "{0}% de chance de aumento de tamanho dos clone" },
		{ localUpgradeSet.prestige, "Melhorar todos os cursos anteriores" },
		{ localUpgradeSet.cloneMult, "{0} multiplicador de recompensa dos clone" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x Recompensa dos clones verdes" },
		{ localUpgradeSet.activateNextBreakerLights, "Ligar o próximo conjunto de luzes de emergência" },
		{ localUpgradeSet.enableCloneDustGeneration, "Ativar geração de Poeira de Clone nesta fase" },
		{ localUpgradeSet.moreWatts, "{0}% watts adicionais" },
		{ localUpgradeSet.baseRP, "{0}x de evm do clone vermelho" },
	};

	/// <summary>
	/// Registered under "zh-Hant", while the simplified table gets "zh". Here the singular and
	/// plural cloneCount templates are identical, as in the simplified, Japanese, Korean and
	/// Turkish tables, so either key yields the same text for any count.
	/// </summary>
	public Dictionary<localUpgradeSet, string> CNtlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0}個 複製體" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0}個 複製體" },
		{ localUpgradeSet.cashPerLoop, "{0}x 基礎獎勵" },
		{ localUpgradeSet.fastCloneChance, "{0}% 複製體速度提升機率" },
		{ localUpgradeSet.bigCloneChance, "{0}% 複製體尺寸提升機率" },
		{ localUpgradeSet.prestige, "強化所有之前的關卡" },
		{ localUpgradeSet.cloneMult, "{0}x 複製體獎勵倍率" },
		{ localUpgradeSet.GreenCloneRewardBase, "綠色複製體獎勵 {0}x GP" },
		{ localUpgradeSet.activateNextBreakerLights, "啟用下一組應急燈" },
		{ localUpgradeSet.enableCloneDustGeneration, "在本關啟用 CD 生成" },
		{ localUpgradeSet.moreWatts, "{0}% 額外電力 (W)" },
		{ localUpgradeSet.baseRP, "紅色複製體獎勵 {0}x RP" },
	};

	/// <summary>
	/// Simplified-script table, registered under "zh" in Awake. The GreenCloneRewardBase and baseRP
	/// templates put the slot mid-sentence, so the value is always placed through {0} and never
	/// prepended.
	/// </summary>
	public Dictionary<localUpgradeSet, string> CNslocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0}个 克隆体" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0}个 克隆体" },
		{ localUpgradeSet.cashPerLoop, "{0}x 基础奖励" },
		{ localUpgradeSet.fastCloneChance, "{0}% 克隆体速度提升概率" },
		{ localUpgradeSet.bigCloneChance, "{0}% 克隆体尺寸提升概率" },
		{ localUpgradeSet.prestige, "强化所有之前的关卡" },
		{ localUpgradeSet.cloneMult, "{0}x 克隆体奖励倍率" },
		{ localUpgradeSet.GreenCloneRewardBase, "绿色克隆体奖励 {0}x GP" },
		{ localUpgradeSet.activateNextBreakerLights, "激活下一组应急灯" },
		{ localUpgradeSet.enableCloneDustGeneration, "在本关启用 CD 生成" },
		{ localUpgradeSet.moreWatts, "{0}% 额外电力 (W)" },
		{ localUpgradeSet.baseRP, "红色克隆体奖励 {0}x RP" },
	};

	/// <summary>
	/// Registered under "ja". The chance and watts templates put the slot at the end, after a "+".
	/// Example: formatting moreWatts with 100 gives "ワット(w) +100%".
	/// </summary>
	public Dictionary<localUpgradeSet, string> JAlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} クローン" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} クローン" },
		{ localUpgradeSet.cashPerLoop, "{0}x 基本報酬" },
		{ localUpgradeSet.fastCloneChance, "クローンスピード強化確率 +{0}%" },
		{ localUpgradeSet.bigCloneChance, "クローンサイズ強化確率 +{0}%" },
		{ localUpgradeSet.prestige, "以前のコースをすべて強化" },
		{ localUpgradeSet.cloneMult, "{0}x クローン報酬倍率" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x グリーンクローン GP 報酬" },
		{ localUpgradeSet.activateNextBreakerLights, "次の非常灯を起動" },
		{ localUpgradeSet.enableCloneDustGeneration, "このコースでクローンダスト(cd)生成を有効化" },
		{ localUpgradeSet.moreWatts, "ワット(w) +{0}%" },
		{ localUpgradeSet.baseRP, "{0}x レッドクローン RP 報酬" },
	};

	/// <summary>
	/// Registered under "ko". Several templates wrap the slot as "x{0}", so the multiplier mark
	/// comes before the number. Example: cashPerLoop with 2 gives "기본 보상 x2배".
	/// </summary>
	public Dictionary<localUpgradeSet, string> KOlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} 클론" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} 클론" },
		{ localUpgradeSet.cashPerLoop, "기본 보상 x{0}배" },
		{ localUpgradeSet.fastCloneChance, "{0}% 확률로 클론 속도 증가" },
		{ localUpgradeSet.bigCloneChance, "{0}% 확률로 클론 크기 증가" },
		{ localUpgradeSet.prestige, "이전 코스 전체 강화" },
		{ localUpgradeSet.cloneMult, "클론 보상 배율 x{0}배" },
		{ localUpgradeSet.GreenCloneRewardBase, "그린 클론 보상 GP x{0}배" },
		{ localUpgradeSet.activateNextBreakerLights, "다음 비상 조명 활성화" },
		{ localUpgradeSet.enableCloneDustGeneration, "이 코스에서 클론 더스트 생성 활성화" },
		{ localUpgradeSet.moreWatts, "와트 {0}% 추가" },
		{ localUpgradeSet.baseRP, "빨간 클론 RP 보상 x{0}배" },
	};

	/// <summary>
	/// Registered under "de". The singular and plural cloneCount templates differ, so the choice
	/// between cloneCount and DUMMY_cloneCountPlural changes the text.
	/// </summary>
	public Dictionary<localUpgradeSet, string> DElocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Klone" },
		{ localUpgradeSet.cashPerLoop, "{0}x Grundbelohnung" },
		{ localUpgradeSet.fastCloneChance, "{0}% Chance auf erhöhte Klongeschwindigkeit" },
		{ localUpgradeSet.bigCloneChance, "{0}% Chance auf erhöhte Klongröße" },
		{ localUpgradeSet.prestige, "Verbessere alle vorherigen Kurse" },
		{ localUpgradeSet.cloneMult, "{0}x Klon-Belohnungsmultiplikator" },
		{ localUpgradeSet.GreenCloneRewardBase, "Grüne Klone gewähren {0}x GE" },
		{ localUpgradeSet.activateNextBreakerLights, "Aktiviere die nächste Reihe der Notbeleuchtung" },
		{ localUpgradeSet.enableCloneDustGeneration, "Aktiviere die Klonstaub-Erzeugung auf diesem Kurs" },
		{ localUpgradeSet.moreWatts, "{0}% mehr Watts" },
		{ localUpgradeSet.baseRP, "{0}x RE-Belohnung für rote Klone" },
	};

	/// <summary>
	/// Registered under "pl".
	/// </summary>
	public Dictionary<localUpgradeSet, string> PLlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Klony" },
		{ localUpgradeSet.cashPerLoop, "{0}x podstawowa nagroda" },
		{ localUpgradeSet.fastCloneChance, "{0}% Szansy na zwiększenie szybkości klona" },
		{ localUpgradeSet.bigCloneChance, "{0}% Szansy na zwiększenie wielkości klona" },
		{ localUpgradeSet.prestige, "Wzmocnij wszystkie poprzednie tory" },
		{ localUpgradeSet.cloneMult, "{0}x mnożnik nagrody klonów" },
		{ localUpgradeSet.GreenCloneRewardBase, "nagroda zielonych klonów {0}x ze" },
		{ localUpgradeSet.activateNextBreakerLights, "Aktywuj kolejne światła awaryjne" },
		{ localUpgradeSet.enableCloneDustGeneration, "Aktywuj zbieranie Pyłu Klonowego w tym torze" },
		{ localUpgradeSet.moreWatts, "{0}% dodatkowych watów" },
		{ localUpgradeSet.baseRP, "{0}x nagroda ce czerwonych klonów" },
	};

	/// <summary>
	/// Registered under "ru".
	/// </summary>
	public Dictionary<localUpgradeSet, string> RUlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Клон" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Клона" },
		{ localUpgradeSet.cashPerLoop, "{0}x базовой награды" },
		{ localUpgradeSet.fastCloneChance, "{0}% к шансу доп. скорости клона" },
		{ localUpgradeSet.bigCloneChance, "{0}% к шансу доп. размера клона" },
		{ localUpgradeSet.prestige, "Улучшить все предыдущие курсы" },
		{ localUpgradeSet.cloneMult, "{0} множитель награды клонов" },
		{ localUpgradeSet.GreenCloneRewardBase, "награда зеленых клонов {0}x ЗЭ" },
		{ localUpgradeSet.activateNextBreakerLights, "Активировать следующий набор аварийного освещения" },
		{ localUpgradeSet.enableCloneDustGeneration, "Включить генерацию пыли клонов на этом курсе" },
		{ localUpgradeSet.moreWatts, "{0}% дополнительных ватт" },
		{ localUpgradeSet.baseRP, "{0}x награда КЭ красных клонов" },
	};

	/// <summary>
	/// Registered under "fr".
	/// </summary>
	public Dictionary<localUpgradeSet, string> FRlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Clone" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Clones" },
		{ localUpgradeSet.cashPerLoop, "{0}x gains de base" },
		{ localUpgradeSet.fastCloneChance, "{0}% plus de chance d'un clone plus rapide" },
		{ localUpgradeSet.bigCloneChance, "{0}% plus de chance d'un clone plus grand" },
		{ localUpgradeSet.prestige, "Améliore tous les parcours précédants" },
		{ localUpgradeSet.cloneMult, "{0}x au gains des clones" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x au gain d'ÉV des clones verts" },
		{ localUpgradeSet.activateNextBreakerLights, "Activer le prochain ensemble de lumières d'urgence" },
		{ localUpgradeSet.enableCloneDustGeneration, "Activer la génération de poussière de clone pour ce parcours" },
		{ localUpgradeSet.moreWatts, "{0}% de watts additionels" },
		{ localUpgradeSet.baseRP, "{0}x au gain d'ÉR des clones rouges" },
	};

	/// <summary>
	/// Registered under "it".
	/// </summary>
	public Dictionary<localUpgradeSet, string> ITlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} clone" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} cloni" },
		{ localUpgradeSet.cashPerLoop, "{0}x ricompensa base" },
		{ localUpgradeSet.fastCloneChance, "{0}% probabilità aumento velocità del clone" },
		{ localUpgradeSet.bigCloneChance, "{0}% probabilità aumento dimensione del clone" },
		{ localUpgradeSet.prestige, "Potenzia tutti i percorsi precedenti" },
		{ localUpgradeSet.cloneMult, "{0}x molt. ricomp. cloni" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x ricomp. eV cloni verdi" },
		{ localUpgradeSet.activateNextBreakerLights, "Attiva il prossimo gruppo di luci di emergenza" },
		{ localUpgradeSet.enableCloneDustGeneration, "Sblocca la generazione di Polvere di Clone in questo percorso" },
		{ localUpgradeSet.moreWatts, "{0}% watt aggiuntivi" },
		{ localUpgradeSet.baseRP, "{0}x ricomp. eR cloni rossi" },
	};

	/// <summary>
	/// Registered under "uk" in Awake, and the CZ table under "cs". The field-name prefixes are not
	/// the codes used as lookup keys.
	/// </summary>
	public Dictionary<localUpgradeSet, string> UAlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Клон" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Клонів" },
		{ localUpgradeSet.cashPerLoop, "{0}x базова винагорода" },
		{ localUpgradeSet.fastCloneChance, "{0}% шанс підвищити швидкість клона" },
		{ localUpgradeSet.bigCloneChance, "{0}% шанс підвищити розмір клона" },
		{ localUpgradeSet.prestige, "Посилити усі попередні маршрути" },
		{ localUpgradeSet.cloneMult, "{0}x множник винагороди клонів" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x винагорода Зе зелених клонів" },
		{ localUpgradeSet.activateNextBreakerLights, "Активувати наступний набір аварійних світильників" },
		{ localUpgradeSet.enableCloneDustGeneration, "Увімкнути генерацію Пилу Клонів на цьому маршруті" },
		{ localUpgradeSet.moreWatts, "{0}% додаткових ват" },
		{ localUpgradeSet.baseRP, "{0}x винагорода Че червоних клонів" },
	};

	/// <summary>
	/// Registered under "tr". The percent sign comes before the slot, as "%{0}", as in the Czech
	/// chance templates. Example: fastCloneChance with 10 gives "%10 klon hız artış şansı".
	/// </summary>
	public Dictionary<localUpgradeSet, string> TRlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Klon" },
		{ localUpgradeSet.cashPerLoop, "{0}x temel ödül" },
		{ localUpgradeSet.fastCloneChance, "%{0} klon hız artış şansı" },
		{ localUpgradeSet.bigCloneChance, "%{0} klon boyut artış şansı" },
		{ localUpgradeSet.prestige, "Önceki tüm parkurları güçlendir" },
		{ localUpgradeSet.cloneMult, "{0}x klon ödül çarpanı" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x yeşil klon YG ödülü" },
		{ localUpgradeSet.activateNextBreakerLights, "Sonraki acil durum ışıklarını etkinleştir" },
		{ localUpgradeSet.enableCloneDustGeneration, "Bu parkurda klon tozu üretimini etkinleştir" },
		{ localUpgradeSet.moreWatts, "%{0} ilave watt" },
		{ localUpgradeSet.baseRP, "{0}x kırmızı klon KG ödülü" },
	};

	public Dictionary<localUpgradeSet, string> CZlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Klonů" },
		{ localUpgradeSet.cashPerLoop, "{0}x peněz za kolo" },
		{ localUpgradeSet.fastCloneChance, "%{0} šance na rychlý klon" },
		{ localUpgradeSet.bigCloneChance, "%{0} šance na tlustý klon" },
		{ localUpgradeSet.prestige, "Posílí všechny předchozí dráhy" },
		{ localUpgradeSet.cloneMult, "{0}x násobič klonů" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}krát ZE ze zelených klonů" },
		{ localUpgradeSet.activateNextBreakerLights, "Aktivuje další část nouzového osvětlení" },
		{ localUpgradeSet.enableCloneDustGeneration, "Povolit generování Klonového Prášku na této dráze" },
		{ localUpgradeSet.moreWatts, "{0}% extra wattů" },
		{ localUpgradeSet.baseRP, "{0}krát ČE z červených klonů" },
	};

	/// <summary>
	/// Registered under "fi". The bigCloneChance template ends with a space, and formatting keeps
	/// that space in the output.
	/// </summary>
	public Dictionary<localUpgradeSet, string> FIlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klooni" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Kloonit" },
		{ localUpgradeSet.cashPerLoop, "{0}x Perus palkinto" },
		{ localUpgradeSet.fastCloneChance, "{0}% Kloonien nopeuden kasvun mahdollisuus" },
		{ localUpgradeSet.bigCloneChance, "{0}% Kloonien koon kasvun mahdollisuus " },
		{ localUpgradeSet.prestige, "Tehosta kaikki edelliset radat" },
		{ localUpgradeSet.cloneMult, "{0}x Kloonien palkinto kerroin" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x Vihreän kloonin VV palkinto" },
		{ localUpgradeSet.activateNextBreakerLights, "Aktivoi seuraavat hätävalot" },
		{ localUpgradeSet.enableCloneDustGeneration, "Ota käyttöön klooni pöly tällä radalla" },
		{ localUpgradeSet.moreWatts, "{0}% Ylinmääräiset watit" },
		{ localUpgradeSet.baseRP, "{0}x Punaisen kloonin PV palkinto" },
	};

	/// <summary>
	/// Registered under "ro".
	/// </summary>
	public Dictionary<localUpgradeSet, string> ROlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Clonă" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Clone" },
		{ localUpgradeSet.cashPerLoop, "{0}x recompensă de bază" },
		{ localUpgradeSet.fastCloneChance, "{0}% șansă de accelerare a clonei" },
		{ localUpgradeSet.bigCloneChance, "{0}% șansă de mărime a clonei" },
		{ localUpgradeSet.prestige, "Amplifică toate cursele antecedente" },
		{ localUpgradeSet.cloneMult, "{0}x multiplicator de recompensa clonelor" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x recompensă de PV de la clone verzi" },
		{ localUpgradeSet.activateNextBreakerLights, "Activează următorul set de lumini de urgență" },
		{ localUpgradeSet.enableCloneDustGeneration, "Pornește generarea de praf de clone in această cursă" },
		{ localUpgradeSet.moreWatts, "{0}% wați adiționali" },
		{ localUpgradeSet.baseRP, "{0}x recompensă de PR de la clone roșii" },
	};

	/// <summary>
	/// Registered under "sv".
	/// </summary>
	public Dictionary<localUpgradeSet, string> SVlocalisedUpgradeNames = new Dictionary<localUpgradeSet, string>()
	{
		{ localUpgradeSet.cloneCount, "{0} Klon" },
		{ localUpgradeSet.DUMMY_cloneCountPlural, "{0} Kloner" },
		{ localUpgradeSet.cashPerLoop, "{0}x Grundbelöning" },
		{ localUpgradeSet.fastCloneChance, "{0}% Chans till ökad klonhastighet" },
		{ localUpgradeSet.bigCloneChance, "{0}% Chans till ökad klonstorlek" },
		{ localUpgradeSet.prestige, "Förbättra alla tidigare banor" },
		{ localUpgradeSet.cloneMult, "{0}x Klonbelöningsmultiplikator" },
		{ localUpgradeSet.GreenCloneRewardBase, "{0}x GK-belöning från gröna kloner" },
		{ localUpgradeSet.activateNextBreakerLights, "Aktivera nästa uppsättning nödbelysning" },
		{ localUpgradeSet.enableCloneDustGeneration, "Aktivera klondammproduktion på den här banan" },
		{ localUpgradeSet.moreWatts, "{0}% Ytterligare watt" },
		{ localUpgradeSet.baseRP, "{0}x RK-belöning från röda kloner" },
	};

	/// <summary>
	/// Unity calls this once per instance when the component wakes. With the execution order above,
	/// it runs ahead of the singletons' Awake. It must run before OnPrestige or updateAllBoxes,
	/// which rely on ChildBoxes being filled and on every level key existing.
	/// </summary>
	private void Awake()
    {
        // Built here rather than in a field initializer, because a C# field initializer cannot
        // refer to other instance fields such as ENlocalisedUpgradeNames.
        upgradeLocalisations = new Dictionary<string, Dictionary<localUpgradeSet, string>>()
		{
			{ "en", ENlocalisedUpgradeNames },
			{ "en-pir", EN_PIRlocalisedUpgradeNames },
			{ "es", ESlocalisedUpgradeNames },
			{ "pt", PTlocalisedUpgradeNames },
			{ "zh", CNslocalisedUpgradeNames },
			{ "zh-Hant", CNtlocalisedUpgradeNames },
			{ "ja", JAlocalisedUpgradeNames },
			{ "ko", KOlocalisedUpgradeNames },
			{ "de", DElocalisedUpgradeNames },
			{ "pl", PLlocalisedUpgradeNames },
			{ "ru", RUlocalisedUpgradeNames },
			{ "fr", FRlocalisedUpgradeNames },
			{ "it", ITlocalisedUpgradeNames },
			{ "fi", FIlocalisedUpgradeNames },
			{ "uk", UAlocalisedUpgradeNames },
			{ "tr", TRlocalisedUpgradeNames },
			{ "cs", CZlocalisedUpgradeNames },
			{ "ro", ROlocalisedUpgradeNames },
			{ "sv", SVlocalisedUpgradeNames },
		};

		// Enum.GetValues yields each member once, DUMMY_cloneCountPlural included, so this adds
		// fourteen keys at level 0. Add throws on a duplicate key, so the loop relies on the
		// dictionary still being empty at this point.
		foreach (localUpgradeSet i in Enum.GetValues(typeof(localUpgradeSet))) {
            localUpgradeDict.Add(i, 0);
        }

		// Enumerating a Transform yields only its direct children, in sibling order; grandchildren
		// are never collected.
		foreach (Transform box in this.transform)
		{
			// GetComponent returns the first upgradeBox on that child, or null when the child has
			// none; a null is added to the list as well.
			ChildBoxes.Add(box.GetComponent<upgradeBox>());
		}
	}

	/// <summary>
	/// Logs a fixed message to the Unity console and changes no state.
	/// </summary>
	public void ping()
    {
		Debug.Log("Ping!");
    }


	/// <summary>
	/// Resets this course for a new prestige run. A breaker prestige additionally converts the
	/// movement box into the emergency-lights upgrade at a scaled cost. The tier values and flags
	/// are passed through unchanged to the course's own reset.
	/// </summary>
	public void OnPrestige(bool isResettingCloneTime, double newTier, double newRewardTier, bool isBreakerPrestige = false, bool isAtomPrestige = false, bool useA1PrestigeMod = true)
    {
		// An exempt course ignores an atom prestige entirely: nothing below runs, so its levels,
		// clones and boxes keep their state. GetComponentInParent checks this object before its
		// ancestors, and if it finds no courseScript, reading the flag throws.
		if (isAtomPrestige && this.GetComponentInParent<courseScript>().exemptFromAtomPrestige)
		{
			return;
		}

		Debug.Log("Running local upgrade reset");

		// The keys are copied to a list first, because changing a Dictionary while enumerating its
		// own key collection can throw InvalidOperationException. Every key is set to 0, so no key
		// is removed or added.
		foreach (localUpgradeSet upgrade in localUpgradeDict.Keys.ToList()) {
			localUpgradeDict[upgrade] = 0;
		}

		// Levels are zeroed before these two resets, so anything they read from localUpgradeDict
		// is already 0. GetComponentInChildren on the parent searches the parent and its
		// descendants and takes the first match, skipping inactive objects by default. The
		// course's clonesScript and courseScript must therefore sit under the shared parent.
		this.transform.parent.GetComponentInChildren<clonesScript>().onPrestige(isResettingCloneTime);
		// isAtomPrestige is used only for the early return above and is not forwarded to the
		// course reset.
		this.transform.parent.GetComponentInChildren<courseScript>().onPrestige(newTier, isResettingCloneTime, newRewardTier, isBreakerPrestige, useA1PrestigeMod);
		// Every recorded box is reset with the argument false, the same value the breaker branch
		// below passes for MovementBox.
		foreach (upgradeBox box in ChildBoxes)
		{
			box.onPrestige(false);
		}

		if (isBreakerPrestige)
        {
			// The steps below must stay in this order. The box is reactivated first, then
			// retargeted at the lights upgrade, then reset, and only then has its cost scaled.
			// Scaling before onPrestige would be lost, as the reset rebuilds the cost from its base.
			MovementBox.reactivateAndReset();
			
			float multiplier = 1f;
			// Read after reactivateAndReset: a box on wallJump scales the rebuilt cost by 10, one
			// on dash by 5, and any other movement upgrade by 1. Example: if onPrestige leaves
			// upgradeCost at 50 and the box held dash, the lights upgrade costs 250.
			if (MovementBox.movementUpgrade == upgradeBox.movementUpgrades.wallJump)
            {
				multiplier = 10f;
            }
			else if (MovementBox.movementUpgrade == upgradeBox.movementUpgrades.dash)
            {
				multiplier = 5f;
            }

			// modifiedLocalUpgrade is kept in step with upgrade.
			MovementBox.upgrade = localUpgradeSet.activateNextBreakerLights;
			MovementBox.modifiedLocalUpgrade = localUpgradeSet.activateNextBreakerLights;
			MovementBox.onPrestige(false);
			MovementBox.upgradeCost *= multiplier;
			// The prompt is refreshed last so it reflects the new upgrade.
			MovementBox.SetBoxPromptActiveState();
        }
    }

	/// <summary>
	/// Calls customBoxUpdate on each box recorded in Awake, in sibling order. Boxes parented here
	/// after Awake are not included, and MovementBox is refreshed here only when it is one of the
	/// direct children.
	/// </summary>
	public void updateAllBoxes()
    {
		foreach (upgradeBox box in ChildBoxes)
		{
			box.customBoxUpdate();
		}
	}

}
