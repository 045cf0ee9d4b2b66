/*
 * Holds a person's id, position and speeds for the wire. Update acts as a change filter: it
 * reports true when the position moved past a squared-distance threshold or either speed differs,
 * so callers can skip sending otherwise.
 */
using ProtoBuf;
using UnityEngine;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class ProtoPersonPosition
    {
        /// <summary>
        /// Compared against squared distance, so 0.05 means a move of about 0.224 units.
        /// </summary>
        private const float CHANGE_POSITION_FILTER = 0.05f;

        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public ProtoVector3 position;
        [ProtoMember(3)]
        public float moveSpeed;
        [ProtoMember(4)]
        public float currentMoveSpeed;

        public ProtoPersonPosition()
        {
            personId = 0;
            position = new ProtoVector3();
            moveSpeed = 0;
            currentMoveSpeed = 0;
        }

        public ProtoPersonPosition(int personId, Vector3 position, float moveSpeed, float currentMoveSpeed)
        {
            this.personId = personId;
            this.position = (ProtoVector3) position;
            this.moveSpeed = moveSpeed;
            this.currentMoveSpeed = currentMoveSpeed;
        }

        public bool Update(Vector3 newPosition, float newMoveSpeed, float newCurrentMoveSpeed)
        {
            var needUpdate = (newPosition - (Vector3) position).sqrMagnitude > CHANGE_POSITION_FILTER ||
                             newMoveSpeed != moveSpeed || newCurrentMoveSpeed != currentMoveSpeed;

            // The stored position changes only on a reported update, so small steps add up. With
            // unchanged speeds, steps from 0 to 0.1 and then 0.2 along x give squared distances
            // 0.01 and 0.04 and don't fire; a step to 0.3 gives 0.09 and fires.
            if (needUpdate)
                position = (ProtoVector3) newPosition;
            moveSpeed = newMoveSpeed;
            currentMoveSpeed = newCurrentMoveSpeed;
            return needUpdate;
        }
    }
}
