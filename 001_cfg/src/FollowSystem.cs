/*
 * Moves a character toward one grid cell per SetTarget call at a constant speed and relays every
 * move down a chain of followers. SetTarget turns the cell and duration into a velocity, and
 * Update steps the position each frame and snaps onto the cell on arrival. Each instance forwards
 * targets, animations and updates to its member, so one call on the leader drives the whole queue.
 */
using UnityEngine;


public class FollowSystem :ECSSystem
{
    CharacterEntity owner;

    bool isWalk =false;
    ActionType curWalkActionType;

    bool isDestroyed;

    Vector2Int nextPathLoc;
    Vector2Int curLocDir;
    Vector2 nextPathPos;

    Vector2 curStepVec;
    float moveSpeed;

    FollowSystem memberFollower;
    bool haveMember;
    bool haveNewTarget;

    protected override void OnAdd()
    {
        base.OnAdd();

        isDestroyed = false;
        owner = entity as CharacterEntity;
    }

    public void SetMember(FollowSystem memberFollower)
    {
        this.memberFollower = memberFollower;
        haveMember = memberFollower != null;

        if(haveMember&&isWalk)
        {
            memberFollower.PlayWalkAnimation(curWalkActionType);
        }
    }

    public void SetTarget(Vector2Int target,float time)
    {
        if (isDestroyed) return;
       
       if(target!=owner.location)
        {
            haveNewTarget = true;

            nextPathLoc = target;
            curLocDir = nextPathLoc - owner.location;
            nextPathPos = MapManager.LocationToWorldPos(nextPathLoc);
           
            var moveVec = nextPathPos - owner.position2D;

            // The speed is chosen so the trip takes exactly the given time: a remaining offset of
            // length 2 with time 0.5 gives moveSpeed 4 units per second.
            moveSpeed = moveVec.magnitude / time;
            curStepVec = moveVec.normalized * moveSpeed;

            owner.direction = curLocDir.DiamondVector2IntToDirection();
        }

        // The member is aimed at the owner's location as read here, before Update moves the owner,
        // so it heads for the cell its leader occupies when the move is issued.
        if (haveMember)
            memberFollower.SetTarget(owner.location, time);
    }

    
    public void PlayWalkAnimation(ActionType actype)
    {
        isWalk = true;
        curWalkActionType = actype;
        owner.DisplaySys.Play(actype);

        if (haveMember)
            memberFollower.PlayWalkAnimation(actype);
    }

    public void PlayIdleAnimation()
    {
        isWalk = false;
        owner.DisplaySys.PlayIdle();

        if (haveMember)
            memberFollower.PlayIdleAnimation();
    }

    public void Update()
    {
        if (!haveNewTarget) return;

        var newPos =owner.position2D+ curStepVec * Timer.deltaTime;
        var lastStepVec = nextPathPos - newPos;

        // Overshoot shows as a sign flip between the remaining vector and the step on either axis.
        // For example, step x 4, target x 10 and new x 10.2 give -0.2 * 4 < 0, so the position
        // snaps to 10.
        bool isOver = lastStepVec.x * curStepVec.x < 0 || lastStepVec.y * curStepVec.y < 0;

        if(isOver)
        {
            newPos = nextPathPos;
        }

        owner.InternalSetPostion(newPos, isOver);

        if (haveMember)
            memberFollower.Update();
    }

    public void Destroy()
    {
        if (isDestroyed) return;
        isDestroyed = true;
        owner = null;
        memberFollower = null;
        haveMember = false;
        haveNewTarget = false;
        base.Destroy();
    }
}
