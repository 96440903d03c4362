// The characters: occupations, the exile and passenger prefabs with their behaviours (action assets wired as a
// designer would), the species skins, the exile pools, the world's day lists and a vehicle with its seats.
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using Com.Common.ActionHandling;
using Com.Common.GUI;
using Com.Diluvian.ActionHandling.Actors.Exileds;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters.States;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.BuildingHandling.Actions;
using Com.Diluvian.BuildingHandling.Behaviors;
using Com.Diluvian.BuildingHandling.Requests;
using Com.Diluvian.CharacterHandling;
using Com.Diluvian.CharacterHandling.Actions;
using Com.Diluvian.CharacterHandling.UI;
using Com.Diluvian.DayCycleHandling;
using Com.Diluvian.DayCycleHandling.DayObjects.Behaviors;
using Com.Diluvian.EmplacementHandling;
using Com.Diluvian.EmplacementHandling.Actions;
using Com.Diluvian.ExiledHandling.Actions;
using Com.Diluvian.ExiledHandling.Behaviours;
using Com.Diluvian.ExiledHandling.Conditions;
using Com.Diluvian.ExiledObjects;
using Com.Diluvian.ExiledObjects.ExiledCharacters;
using Com.Diluvian.ExiledObjects.Generation;
using Com.Diluvian.MoraleHandling;
using Com.Diluvian.MoraleHandling.Actions;
using Com.Diluvian.MoraleHandling.Conditions;
using Com.Diluvian.MoraleHandling.Emotes;
using Com.Diluvian.PoolableHandling.Actions;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.TradeHandling;
using Com.Diluvian.TradeHandling.Actions;
using Com.Diluvian.TradeHandling.Behaviours;
using Com.Diluvian.VehicleHandling;
using Com.Diluvian.VehicleHandling.Actions;
using Com.Diluvian.WorkHandling;
using Com.Diluvian.WorkHandling.Actions;
using Com.Diluvian.WorkHandling.Behaviours;
using Com.Diluvian.WorkHandling.Requests;
using Com.Diluvian.Worlds;
using Com.ZenraTor.DiluvianOverFlow.Diluvian.VehicleHandling.Emplacements;
using UnityEngine;
using UnityEngine.Rendering;

public static partial class Scene
{
    /// <summary>
    /// These three species feed the skin pools and both exile pools.
    /// </summary>
    static readonly E_SpeciesType[] s_Species = { E_SpeciesType.Human, E_SpeciesType.Amphibian, E_SpeciesType.Avian };
    /// <summary>
    /// Every E_DayPart in declaration order, so DayBehaviour gives each day part its own entry.
    /// </summary>
    static readonly E_DayPart[] s_DayParts = (E_DayPart[])System.Enum.GetValues(typeof(E_DayPart));

    /// <summary>
    /// LayoutCore copies SpeciesSkins, WorldDayParts and the pools into the managers, so this must
    /// run before it.
    /// </summary>
    static void LayoutCharacters()
    {
        // Each occupation lists the rooms it applies to. Kitchen appears in both lists, so either
        // occupation fits it.
        var cook = Asset<SO_OccupationDatas>("Cook", "m_occupationName", "Cook", "m_occupationSprite", Sprite("CookIcon"),
            "m_roomsDatas", new List<SO_RoomDatas> { RoomDatas[E_RoomType.Kitchen], RoomDatas[E_RoomType.Hangar] });
        var carpenter = Asset<SO_OccupationDatas>("Carpenter", "m_occupationName", "Carpenter", "m_occupationSprite", Sprite("CarpenterIcon"),
            "m_roomsDatas", new List<SO_RoomDatas> { RoomDatas[E_RoomType.Workshop], RoomDatas[E_RoomType.Kitchen] });
        var occupations = new[] { cook, carpenter };
        // A single morale asset with a Happy base is shared by exiles and passengers.
        var morale = Asset<SO_MoraleHandler>("Morale", "m_BaseMorale", E_MoraleState.Happy);

        foreach (var species in s_Species)
        {
            // The pool member is found by name, so Avian gives Skin_Avian. Enum.Parse throws if
            // E_PoolEnum has no such member.
            var pool = System.Enum.Parse<E_PoolEnum>("Skin_" + species);
            Pool(pool, Skin(species), 4);
            // Each species is paired with its skin pool. LayoutCore later copies these pairs into
            // the game manager's m_speciesSkins.
            SpeciesSkins.Add((species, pool));
        }
        // Passing true builds the full exile. Passing false builds a passenger with no builder,
        // worker, trader, morale, card buttons or head.
        var exile = Character("Exiled", ExileBehaviours(), morale, true);
        Pool(E_PoolEnum.Exiled, exile, 6);
        var passenger = Character("Passenger", PassengerBehaviours(), morale, false);
        Pool(E_PoolEnum.Passenger, passenger, 3);

        var names = new[] { "Ada", "Bram", "Cleo", "Dov", "Elia", "Fenn", "Gale", "Hana", "Ivo", "Juno" };
        // The exile and passenger pools share the same names, species and occupations and differ
        // only in their model prefab.
        var exiles = Asset<SO_ExiledPool>("ExiledPool", "m_Model", exile.GetComponent<PoolObject>(), "m_AvailableNames", names,
            "m_AvailableSpecies", s_Species, "m_AvailableOccupations", occupations);
        var passengers = Asset<SO_ExiledPool>("PassengerPool", "m_Model", passenger.GetComponent<PoolObject>(), "m_AvailableNames", names,
            "m_AvailableSpecies", s_Species, "m_AvailableOccupations", occupations);

        // An exile arrives at dawn and another at noon.
        var create = Asset<SO_CreateExiled>("CreateExiled", "m_ExiledPools", new[] { exiles });
        // The world only creates exiles from the exile pool. The passenger pool goes to the
        // vehicle instead.
        WorldDayParts = new[] { E_DayPart.Dawn, E_DayPart.Noon }
            .Select(p => new WorldManager.DayPartAction { daypart = p, actions = new SO_WorldAction[] { create } }).ToArray();

        // LayoutVehicle appends a Dusk entry to WorldDayParts. It has to come after the assignment
        // above, which would otherwise replace that entry.
        LayoutVehicle(passengers);
    }

    /// <summary>
    /// Builds an action list inline. A() is the empty list used wherever a slot takes no action.
    /// </summary>
    static SO_ActionHandler[] A(params SO_ActionHandler[] actions) => actions;

    /// <summary>
    /// The caller's field pairs come first, and the true and false lists are appended after them as
    /// two more pairs.
    /// </summary>
    static T Chooser<T>(string name, SO_ActionHandler[] onTrue, SO_ActionHandler[] onFalse, params object[] fields) where T : SO_ActionChooser
        => Asset<T>(name, fields.Concat(new object[] { "m_OnTrueActions", onTrue, "m_OnFalseActions", onFalse }).ToArray());

    /// <summary>
    /// A null onFalse becomes an empty list. The asset is named after the spot, for example
    /// GoToHosting.
    /// </summary>
    static SO_TryGoToEmplacement GoTo(E_EmplacementType spot, SO_ActionHandler[] onTrue, SO_ActionHandler[] onFalse)
        => Chooser<SO_TryGoToEmplacement>("GoTo" + spot, onTrue, onFalse ?? A(), "m_DestinationType", spot);

    /// <summary>
    /// Named after the state, for example StateSit.
    /// </summary>
    static SO_SetCharacterState State(E_CharacterState state) => Asset<SO_SetCharacterState>("State" + state, "m_State", state);

    /// <summary>
    /// Day start runs nothing. Every day part starts with the same onPart list and ends with
    /// nothing, and only the day end runs the given list.
    /// </summary>
    static SO_DayBehavior DayBehaviour(string name, SO_ActionHandler[] onPart, SO_ActionHandler[] onDayEnd)
    {
        var day = Asset<SO_DayBehavior>(name, "m_OnDayStartActions", A(), "m_OnDayEndActions", onDayEnd);
        SetEntries(day, "m_OnDayPartActions", s_DayParts.Select(p => new object[] { "daypart", p, "m_StartDayPartActions", onPart, "m_EndDayPartActions", A() }).ToArray());
        return day;
    }

    /// <summary>
    /// The exile's behaviours. Arrival asks for hosting (a camp spot: go there and offer services; none: leave);
    /// each day part it goes where its business is, builds and works; each day end a day passes, then it leaves
    /// when it has no day left or is sad, else it asks for a lodging (once lodged, its day behaviour stops asking).
    /// Building: the card hides, it asks for the room's material and goes to the build spot; on completion it
    /// drops the ask, goes back to its spot and offers again. Hired: it goes to the work spot and from then on
    /// its occupation asks for the production cost and yields the room's resource. An ask lowers its morale;
    /// a grant or a cancel raises it back.
    /// </summary>
    static SO_Behaviour[] ExileBehaviours()
    {
        var lower = Asset<SO_AlterMorale>("MoraleLower", "m_AlterationType", 0);
        var raise = Asset<SO_AlterMorale>("MoraleRaise", "m_AlterationType", 1);
        var cancelTrade = Asset<SO_CancelTrade>("CancelTrade");
        var cancelOffer = Asset<SO_CancelServiceOffer>("CancelServiceOffer", "m_OnCancelOffer", A());
        // Offering puts the exile in the Hi state. Its start-working, join-building and hired
        // hooks are empty.
        var offer = Asset<SO_OfferServices>("OfferServices", "m_OnOffering", A(State(E_CharacterState.Hi)),
            "m_OnStartWorking", A(), "m_OnJoinBuilding", A(), "m_OnHired", A());
        var leave = Asset<SO_Leave>("Leave");
        // Shared by arrival, the day-part fallback and lodging: go to a hosting spot and sit, and
        // do nothing further when no spot is reached.
        var toSpot = GoTo(E_EmplacementType.Hosting, A(State(E_CharacterState.Sit)), null);
        // Field pairs for the two conditions, passed to both exile TryLeave choosers.
        var tryLeave = new object[] { "m_Conditions", new SO_ConditionHandler[] { Asset<SO_NoDayLeft>("NoDayLeft"), Asset<SO_LowMorale>("LowMorale") } };

        var arrival = Chooser<SO_RequestHosting>("RequestHosting", A(toSpot, offer), A(leave));
        var stop = Asset<SO_StopOccupation>("StopOccupation");
        // Leaving runs in this order: cancel the offer, stop the occupation, walk, then dispose.
        var exiled = Asset<SO_ExiledBehaviour>("ExiledBehaviour", "m_ArrivalActions", A(arrival),
            "m_LeavingActions", A(cancelOffer, stop, State(E_CharacterState.Walk), Asset<SO_Dispose>("Dispose")));

        // Falls back from the work spot to the build spot to the hosting spot, and takes Work,
        // Build or Sit at the first one reached.
        var business = GoTo(E_EmplacementType.Working, A(State(E_CharacterState.Work)),
            A(GoTo(E_EmplacementType.Building, A(State(E_CharacterState.Build)), A(toSpot))));
        // Every day part runs the move first, then Build, then DoOccupation.
        var onPart = A(business, Asset<SO_Build>("Build"), Asset<SO_DoOccupation>("DoOccupation"));
        var passDay = Asset<SO_PassDay>("PassDay");
        // lodgedDay is built before hostedDay because lodging refers to it. It is missing from the
        // returned array and only becomes active through SetDayLodged.
        var lodgedDay = DayBehaviour("DayLodged", onPart, A(passDay, Chooser<SO_TryLeave>("TryLeave", A(leave), A(), tryLeave)));
        var lodging = Chooser<SO_RequestHosting>("RequestLodging", A(toSpot, Asset<SO_SetBehaviour>("SetDayLodged",
            "m_OnExitActions", A(), "m_OnEnterActions", A(), "m_NextBehaviour", lodgedDay)), A());
        // When TryLeave's conditions fail, a hosted exile asks for lodging instead of staying on
        // as it is.
        var hostedDay = DayBehaviour("DayHosted", onPart, A(passDay, Chooser<SO_TryLeave>("TryLeaveOrLodge", A(leave), A(lodging), tryLeave)));

        // Placing a room makes the exile cancel its offer, ask for the material and head for the
        // build spot. Morale is raised only when the request is granted.
        var builder = Asset<SO_BuilderBehavior>("BuilderBehaviour",
            "m_OnRoomPlaced", A(cancelOffer, Asset<SO_RequestMaterialConstruction>("RequestMaterial",
                "m_OnRequestGrantedActions", A(raise), "m_OnRequestCancelledActions", A()),
                GoTo(E_EmplacementType.Building, A(State(E_CharacterState.Build)), null)),
            "m_OnBuild", A(),
            "m_OnRoomCompleted", A(cancelTrade, GoTo(E_EmplacementType.Hosting, A(State(E_CharacterState.Idle)), null), offer));

        // Reached only through SetWorking, so it is missing from the returned array. Each
        // DoOccupation asks for the production cost, and a grant yields the resource and raises
        // morale.
        var working = Asset<SO_WorkerBehaviour>("WorkerWorking", "m_OnHired", A(),
            "m_OnDoOccupationActions", A(Asset<SO_RequestProductionCost>("RequestProductionCost",
                "m_OnRequestGrantedActions", A(Asset<SO_YieldResource>("YieldResource"), raise), "m_OnRequestCancelledActions", A())),
            "m_OnStopOccupationActions", A(cancelTrade, State(E_CharacterState.Idle)));
        // The idle worker does nothing on DoOccupation. Hiring moves it to the work spot and swaps
        // in WorkerWorking, and both versions cancel the trade when the occupation stops.
        var worker = Asset<SO_WorkerBehaviour>("WorkerIdle",
            "m_OnHired", A(GoTo(E_EmplacementType.Working, A(State(E_CharacterState.Work)), null),
                Asset<SO_SetBehaviour>("SetWorking", "m_OnExitActions", A(), "m_OnEnterActions", A(), "m_NextBehaviour", working)),
            "m_OnDoOccupationActions", A(), "m_OnStopOccupationActions", A(cancelTrade));

        // Asking for a resource lowers morale and a cancelled request raises it back. Grants raise
        // morale through the two requests above.
        var trader = Asset<SO_TraderBehaviour>("TraderBehaviour", "m_OnAskResourceActions", A(lower), "m_OnRequestCancelledActions", A(raise));
        // The actor gets only these five behaviours. lodgedDay and working are reached through
        // SetBehaviour.
        return new SO_Behaviour[] { exiled, hostedDay, builder, worker, trader };
    }

    /// <summary>A passenger sits in its seat each day part and leaves with its days.</summary>
    static SO_Behaviour[] PassengerBehaviours()
    {
        var leave = Asset<SO_Leave>("PassengerLeave");
        // Arrival runs nothing, and leaving only walks and disposes. There is no offer to cancel
        // and no occupation to stop.
        var exiled = Asset<SO_ExiledBehaviour>("PassengerBehaviour", "m_ArrivalActions", A(),
            "m_LeavingActions", A(State(E_CharacterState.Walk), Asset<SO_Dispose>("PassengerDispose")));
        // Each day part seats the passenger at a hosting spot. At day end it leaves only on
        // NoDayLeft, and morale is never checked.
        var day = DayBehaviour("PassengerDay", A(GoTo(E_EmplacementType.Hosting, A(State(E_CharacterState.Sit)), null)),
            A(Asset<SO_PassDay>("PassengerPassDay"), Chooser<SO_TryLeave>("PassengerTryLeave", A(leave), A(),
                "m_Conditions", new SO_ConditionHandler[] { Asset<SO_NoDayLeft>("PassengerNoDayLeft") })));
        return new SO_Behaviour[] { exiled, day };
    }

    /// <summary>
    /// A character prefab: actor with its card, exiled component, renderer (its skin comes from the species'
    /// pool), day object and collider; an exile also builds, works, trades (dispatcher beside it), has morale and
    /// emotes, and its head flies the camera to it when clicked.
    /// </summary>
    static GameObject Character(string name, SO_Behaviour[] behaviours, SO_MoraleHandler morale, bool exile)
    {
        var root = Prefab(name);
        // Both the body and an exile's head carry this tag.
        root.tag = "Character";
        var actor = Add<CharacterActor>(root, "m_Behaviours", behaviours);
        Add<ExiledCharacter>(root, "m_ActivityType", E_EmplacementType.Hosting);
        Add<CharacterRenderer>(root);
        Box(root, 1.2f, 2.4f, 0, 2.2f);

        // The card: staying days and the room to act on, with the service buttons.
        var card = New("Card", root.transform, 0, 6);
        // A plain UIValue whose renderer is the card object. It becomes the card info's character
        // renderer.
        var panel = new UIValue();
        Set(panel, "m_Renderer", card);
        var info = Add<UI_CharacterInfo>(card, "m_CharacterRenderer", panel,
            "m_StayingDuration", UIValue(typeof(UIValue_Float), "StayingDuration", card.transform),
            "m_RoomIcon", UIValue(typeof(UIValue_Image), "RoomIcon", card.transform),
            "m_RoomName", UIValue(typeof(UIValue_Text), "RoomName", card.transform),
            "m_RoomSurvivalWay", UIValue(typeof(UIValue_Image), "RoomSurvivalWay", card.transform));
        // The actor and its card are wired both ways: the info holds the card's values and the
        // actor holds the info.
        Set(actor, "m_CharacterInfo", info);

        if (exile)
        {
            Add<Builder>(root, "m_ActivityType", E_EmplacementType.Building);
            Add<Worker>(root, "m_ActivityType", E_EmplacementType.Working);
            // The dispatcher is a child with its own box and the DropArea tag. The Trader on the
            // root refers to the ResourceDispatcher on it.
            var dispatcher = New("Dispatcher", root.transform, 1.5f, 3);
            dispatcher.tag = "DropArea";
            Box(dispatcher, 1.5f, 1.5f);
            Add<Trader>(root, "m_ResourceDispatcher", Add<ResourceDispatcher>(dispatcher));
            var bubble = New("Emote", root.transform, -1, 4.5f);
            var emote = Add<EmoteRenderer>(root, "m_EmoteRenderer", Add<SpriteRenderer>(bubble));
            // Only exiles set the root's sprite to the shadow.
            root.GetComponent<SpriteRenderer>().sprite = Sprite("Shadow");
            var animator = root.GetComponent<Animator>();
            // endEvent names the EmoteRenderer method, and the animator starts disabled.
            animator.endEvent = nameof(EmoteRenderer.Animator_OnAnimEnd);
            animator.enabled = false;
            Add<MoraleRenderer>(root, "m_BaseMorale", morale, "m_Emote", emote);

            // Four room actions target the actor, while Next and Previous page through the info's
            // rooms.
            Button("Build", card.transform, actor, nameof(CharacterActor.ButtonEvent_BuildRoom));
            Button("Work", card.transform, actor, nameof(CharacterActor.ButtonEvent_WorkRoom));
            Button("Upgrade", card.transform, actor, nameof(CharacterActor.ButtonEvent_UpgradeRoom));
            Button("Repair", card.transform, actor, nameof(CharacterActor.ButtonEvent_RepairRoom));
            Button("Next", card.transform, info, nameof(UI_CharacterInfo.NextRoom));
            Button("Previous", card.transform, info, nameof(UI_CharacterInfo.PreviousRoom));

            var head = New("Head", root.transform);
            head.tag = "Character";
            Box(head, 1.2f, 1, 0, 3.9f);
            // The head child has its own box above the body and the same tag. The interactable is
            // given a focus offset of (0, 3, 0).
            Add<Character_Interactable>(head, "m_focusEditorPosition", new Vector3(0, 3, 0));
        }
        // Exiles and passengers alike are day objects of type Character.
        Add<DayObject>(root, "m_DayObjectType", E_DayObjectType.Character);
        return root;
    }

    /// <summary>A species' skin: animator, body, hat renderer (each room's hat has its placement), sorting group.</summary>
    static GameObject Skin(E_SpeciesType species)
    {
        // Head height is 2.8 for Amphibian, 3.4 for Avian and 3.2 for any other species. Both the
        // hat placements and the Hat child use it.
        float headHeight = species == E_SpeciesType.Amphibian ? 2.8f : species == E_SpeciesType.Avian ? 3.4f : 3.2f;
        var data = Asset<CharacterSpriteData>(species + "SpriteData", "m_characterSpecies", species);
        data.m_spriteDatas.Add(new SpriteDatas(E_CharacterPartType.Body, new List<SpriteMesh> { Asset<SpriteMesh>(species + "Body") }));
        // Where drops rooms without a hat and Distinct merges rooms sharing one. Every hat gets
        // the same placement at head height, with identity rotation and unit scale.
        foreach (var hat in RoomDatas.Values.Select(r => r.GetHat()).Where(h => h != null).Distinct())
            data.m_dictionaryHatType_HatDatas[hat] = new HatDatas { m_position = new Vector3(0, headHeight, 0), m_rotation = Quaternion.identity, m_scale = Vector3.one };

        var skin = Prefab("Skin_" + species);
        Add<SortingGroup>(skin);
        var skinner = Add<CharacterSkinner>(skin, "datas", data);
        // Reads back the first mesh of the first sprite data, which is the body mesh when the
        // asset's list started empty.
        Add<SpriteMeshInstance>(New("Body", skin.transform)).spriteMesh = data.m_spriteDatas[0].m_value[0];
        Set(skinner, "m_hatRenderer", Add<SpriteMeshInstance>(New("Hat", skin.transform, 0, headHeight)));
        return skin;
    }

    /// <summary>
    /// A raft with three seats, arriving at dusk from its pool: it fills its seats with passengers that stay as long
    /// as it does, and leaves when it has no day left.
    /// </summary>
    static void LayoutVehicle(SO_ExiledPool passengers)
    {
        var vehicle = Prefab("Vehicle");
        // On arrival the vehicle creates its passengers from the pool held by its Vehicle
        // component. On leaving it is disposed.
        var behaviour = Asset<SO_ExiledBehaviour>("VehicleBehaviour", "m_ArrivalActions", A(Asset<SO_CreatePassengers>("CreatePassengers")),
            "m_LeavingActions", A(Asset<SO_Dispose>("VehicleDispose")));
        // No day-part actions. At day end a day passes, and it leaves on NoDayLeft alone.
        var day = DayBehaviour("VehicleDay", A(), A(Asset<SO_PassDay>("VehiclePassDay"), Chooser<SO_TryLeave>("VehicleTryLeave", A(Asset<SO_Leave>("VehicleLeave")), A(),
            "m_Conditions", new SO_ConditionHandler[] { Asset<SO_NoDayLeft>("VehicleNoDayLeft") })));
        // Uses ExiledActor rather than CharacterActor, so there is no card and no buttons.
        Add<ExiledActor>(vehicle, "m_Behaviours", new SO_Behaviour[] { behaviour, day });
        Add<DayObject>(vehicle, "m_DayObjectType", E_DayObjectType.Vehicle);
        Add<ExiledObject>(vehicle, "m_ActivityType", E_EmplacementType.Hosting);
        Add<SpriteRenderer>(vehicle).sprite = Sprite("Raft");
        // Seats sit at local x -2, 0 and 2 at height 1. Each has an Occupied sprite child as its
        // occupied renderer.
        for (int i = 0; i < 3; i++)
        {
            var seat = New("Seat" + (i + 1), vehicle.transform, -2 + 2 * i, 1);
            var occupied = New("Occupied", seat.transform, 0, 0.5f);
            Add<SpriteRenderer>(occupied).sprite = Sprite("SeatTaken");
            Add<VehicleSpot>(seat, "m_OccupiedRenderer", occupied);
        }
        // The container is the vehicle's own transform, where the Seat children live.
        Add<Vehicle>(vehicle, "m_EmplacementContainer", vehicle.transform, "m_PassengerPool", passengers);
        Pool(E_PoolEnum.Vehicle, vehicle, 1);
        // The arrays for names, species and occupations are left empty.
        var pool = Asset<SO_ExiledPool>("VehiclePool", "m_Model", vehicle.GetComponent<PoolObject>(), "m_AvailableNames", new string[0],
            "m_AvailableSpecies", new E_SpeciesType[0], "m_AvailableOccupations", new SO_OccupationDatas[0]);
        // Dusk is appended after Dawn and Noon, so the day lists hold three entries.
        WorldDayParts = WorldDayParts.Append(new WorldManager.DayPartAction { daypart = E_DayPart.Dusk,
            actions = new SO_WorldAction[] { Asset<SO_CreateExiled>("CreateVehicle", "m_ExiledPools", new[] { pool }) } }).ToArray();
    }
}
