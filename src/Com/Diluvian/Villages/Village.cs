/*
 * Keeps a single village that owns every created room: rooms announced through Room.OnRoomCreated
 * are reparented under it and listed by room type in a static dictionary, which static methods
 * search to place occupants into rooms or emplacements. Storing rooms' emplacements are watched so
 * that each fill or empty recomputes that resource's total across the village and pushes it to the
 * HUD. Awake must have run on the instance before any static method is called, since the
 * dictionary and instance exist only from then until OnDestroy.
 */
using Com.Common.Emplacements;
using Com.Diluvian.Rooms;
using Com.Diluvian.Rooms.Hosting;
using Com.Diluvian.Rooms.Storing;
using Com.Diluvian.TradeHandling;
using Com.Diluvian.VehicleHandling;
using Com.Diluvian.WorkHandling;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Diluvian.Villages
{
    public class Village : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Only the first Village to wake becomes the instance; later ones destroy their own
        /// component.
        /// </summary>
        private static Village _instance;
        #endregion

        #region Fields - Rooms
        private static Dictionary<E_RoomType, List<Room>> m_Rooms;

        private EmplacementContainer<T>[] GetRooms<T>() => GetComponentsInChildren<EmplacementContainer<T>>();
        private void Room_OnRoomCreated(Room room)
        {
            room.transform.parent = transform;
            E_RoomType type = room.CurrentData.GetRoomType();

            // The first room of a type creates its list; rooms keep their creation order within
            // it.
            if (!m_Rooms.ContainsKey(type))
            {
                m_Rooms.Add(type, new List<Room>());
            }
            m_Rooms[type].Add(room);
            // Runs after the reparenting above so the new room's storing emplacements are among
            // the children found; earlier rooms are unsubscribed and resubscribed rather than
            // doubled.
            ListenToResourceStocking(true);
        }

        /// <summary>
        /// Tries each room of the type in creation order and stops at the first TryEnter that
        /// reports success; an unknown type leaves success false.
        /// </summary>
        public static void TryEnterRoom<T>(E_RoomType roomType, Occupant<T> component, out bool success)
        {
            success = false;
            if (!m_Rooms.ContainsKey(roomType))
            {
                return;
            }

            foreach (Room room in m_Rooms[roomType])
            {
                var emplacementComponent = room.GetComponent<RoomComponent<T>>();

                component.TryEnter(emplacementComponent, out success);

                if (success) { return; }
            }
        }

        public static void TryEnterEmplacement<T>(Occupant<T> component, out bool success)
        {
            success = false;

            // Searches every EmplacementContainer<T> under the village, not only the listed rooms,
            // returning on the first success.
            foreach (var emplacement in _instance.GetRooms<T>())
            {
                component.TryEnter(emplacement, out success);

                if (success) { return; }
            }

            return;
        }
        /// <summary>
        /// Returns the first room component of the type that reports availability for the occupant,
        /// or null for an unknown type or when none is available.
        /// </summary>
        public static RoomComponent<T> GetRoomEmplacement<T>(E_RoomType roomType, Occupant<T> component)
        {
            if (!m_Rooms.ContainsKey(roomType)) { return null; }

            foreach (Room room in m_Rooms[roomType])
            {
                if (!room.TryGetComponent<RoomComponent<T>>(out var roomComponent)) { return null; }

                if (roomComponent.GetAvailability(component)) { return roomComponent; }
            }

            return null;
        }

        public static RoomComponent<T> GetRoomEmplacement<T>(E_RoomType roomType, Common.ActionHandling.Actor actor, out Occupant<T> component)
        {
            // Leaves component null and returns null when the actor has no Occupant<T>.
            component = actor.GetActorComponent<Occupant<T>>(true);
            if (component == null) { return null; }

            return GetRoomEmplacement(roomType, component);
        }

        public static void TryStoreResource(E_RoomType roomType, ResourceHandling.ResourceItem resourceItem, out bool success)
        {
            // The resource item serves as the occupant, so storing means entering a room of that
            // type.
            Village.TryEnterRoom(roomType, resourceItem, out success);
        }
        #endregion

        #region Unity Base Methods
        private void Awake()
        {
            if (_instance) { Destroy(this); return; }
            _instance = this;
            m_Rooms = new Dictionary<E_RoomType, List<Room>>();
            Room.OnRoomCreated += Room_OnRoomCreated;
        }

        private void OnDestroy()
        {
            if (this != _instance) { return; }
            _instance = null;
            // Only the instance itself subscribed, so a destroyed duplicate leaves the subscription
            // and the shared dictionary alone.
            Room.OnRoomCreated -= Room_OnRoomCreated;
            m_Rooms.Clear();
            m_Rooms = null;
        }

        /// <summary>
        /// Shows on the HUD the items that the village's storing rooms of this type hold.
        /// </summary>
        private static void UpdateResourceQuantity(E_ResourceType resource)
        {
            // Sums the stock of every storing room of that resource: rooms holding 3 and 4 send 7
            // to the HUD, and no matching room sends 0.
            int quantity = 0;
            foreach (StoringRoom storingRoom in _instance.GetComponentsInChildren<StoringRoom>())
            {
                if (storingRoom.StorageType == resource) { quantity += storingRoom.CurrentStock; }
            }
            ResourceHandling.GUI.HUD_Resources.SetResourceQuantity(resource, quantity);
        }
        private void InitializeRoomLogs()
        {
        }
        private void AddExistingRooms()
        {
        }
        /// <summary>
        /// Removes before adding, so a room listened to again is never counted twice.
        /// </summary>
        private void ListenToResourceStocking(bool listen)
        {
            foreach (StoringRoom storingRoom in GetComponentsInChildren<StoringRoom>())
            {
                foreach (Emplacement<ResourceHandling.I_ResourceHandler> storage in storingRoom.Emplacements)
                {
                    storage.OnFill -= Storage_OnChange;
                    storage.OnEmpty -= Storage_OnChange;
                    if (listen)
                    {
                        storage.OnFill += Storage_OnChange;
                        storage.OnEmpty += Storage_OnChange;
                    }
                }
            }
        }

        private void Storage_OnChange(Emplacement<ResourceHandling.I_ResourceHandler> storage)
        {
            // Recounts only the resource of the storing room that owns the changed emplacement.
            UpdateResourceQuantity(storage.GetComponentInParent<StoringRoom>().StorageType);
        }
        #endregion
    }
}
