// Game server stand-in: part P06's handlers — the character's pets (pushes, screen actions, bond, book, refinement),
// mercenaries, the breeding lab and the pet sacrifice.
using System;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterP06()
        {
            Action<byte[]> charLogin = m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC];
            m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC] = data =>
            {
                charLogin(data);
                SendPets();
            };
        }

        /// <summary>Every pet slot of the character, as the client keeps them after entering the map.</summary>
        private void SendPets()
        {
            if (m_Role?.Character == null)
            {
                return;
            }
            for (int i = 0; i < Character.MaxPets; i++)
            {
                SendPet(i);
            }
        }

        /// <summary>
        /// One pet slot: UPDATE_PET with an entry for each field (the client copies the field its type names), or the
        /// slot emptied; then the pet's skills (PET_TECH).
        /// </summary>
        private void SendPet(int index)
        {
            string uid = m_Role.Cdkey;
            Proto_PetInfo pet = m_Role.Character.Pet(index);
            var update = new Proto_SC_UpdatePet { Index = index, Useflg = pet != null, KUid = uid };
            if (pet != null)
            {
                Proto_PetInfo fields = pet.Clone();
                fields.PetSkills.Clear();
                foreach (PROTO_PET_TYPE type in Enum.GetValues<PROTO_PET_TYPE>().Where(t => t != PROTO_PET_TYPE.PROTO_PET_TYPE_NONE))
                {
                    update.Pets.Add(new Proto_PetData { Type = type, Pet = fields });
                }
            }
            Send(LSSPROTO.LSSPROTO_UPDATE_PET_FUNC, update);
            if (pet != null)
            {
                var tech = new Proto_SC_PetTech { Petindex = index, KUid = uid };
                tech.Skills.Add(pet.PetSkills);
                Send(LSSPROTO.LSSPROTO_PET_TECH_FUNC, tech);
            }
        }
    }
}
