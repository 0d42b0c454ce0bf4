/*
 * The character collection as a store. Each character has an id, a colour, a pitch and a sprite,
 * and the store hands them out as IStoreItem under StoreName.Character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelvoVel.Store
{
    [Serializable]
    public class Character : IStoreItem
    {
        public string id;
        public Color color;
        public float pitch = 1f;
        public Sprite sprite;

        public string GetId()
        {
            return id;
        }
    }

    [Serializable]
    public class CharacterStore : IStore
    {
        [SerializeField]
        private List<Character> characters = new List<Character>();

        public StoreName GetName()
        {
            return StoreName.Character;
        }

        public List<IStoreItem> GetItems()
        {
            // ConvertAll builds a new list on each call, so changing that list leaves the store's
            // own list alone. The Character objects themselves are shared.
            return characters.ConvertAll<IStoreItem>(c => c);
        }
    }
}
