/*
 * Animates a medal changing rank one tier at a time with Spine. SetAnimUp subscribes to the
 * skeleton's Complete event, shows the starting tier's idle, and after one second begins stepping
 * toward the target. Each step plays one up or down transition. When a transition finishes,
 * AnimationComplete switches to the idle for the tier it reached and checks again, and the loop
 * ends once the tiers match by destroying the object one second later.
 */
using UnityEngine;
using Spine.Unity;

public class UpdownMedalArena : MonoBehaviour
{
   private int _currentStar,_oldStar;
   public SkeletonGraphic skeleton;
   private int _type;

    /// <summary>
    /// A transition "upXY" or "downXY" ends on "idleY", the tier it arrives at. Any other finished
    /// animation, such as a loop of an idle, matches no branch and is ignored.
    /// </summary>
    private void AnimationComplete(Spine.TrackEntry entry)
    {
        if(entry.animation.name == "up12")
        {
            SetAnim("idle2",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "up23")
        {
            SetAnim("idle3",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "up34")
        {
            SetAnim("idle4",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "up45")
        {
            SetAnim("idle5",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "up56")
        {
            SetAnim("idle6",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "up67")
        {
            SetAnim("idle7",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "down21")
        {
           SetAnim("idle1",true);        
            checkCurrentAndOldStar();
        }
       else if(entry.animation.name == "down32")
        {
            SetAnim("idle2",true);
            checkCurrentAndOldStar();
        }
       else if(entry.animation.name == "down43")
        {
            SetAnim("idle3",true);            
           checkCurrentAndOldStar();
        }
       else if(entry.animation.name == "down54")
        {
            SetAnim("idle4",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "down65")
        {
            SetAnim("idle5",true);
            checkCurrentAndOldStar();
        }
        else if(entry.animation.name == "down76")
        {
            SetAnim("idle6",true);
            checkCurrentAndOldStar();
        }
    }
    
    /// <summary>
    /// Example: type 0 going from tier 2 to tier 4. It shows idle3, plays up34 (tier becomes 3),
    /// plays up45 (tier becomes 4), then finds the tiers equal and destroys the object after 1 s.
    /// </summary>
    void checkCurrentAndOldStar()
    {
       if(_currentStar != _oldStar)
       {
          if(_type == 0)
          {
               SetAnimStarUp();
          }
          else
          {
               SetAnimStarDown();
          }
       }
       else
       {
            Destroy(gameObject,1);
       }
    }
   /// <summary>
   /// Skips the call when track 0 is already playing this name, so a repeated idle does not
   /// restart. Track 0 must have a current entry, because GetCurrent(0) is dereferenced.
   /// </summary>
   public void SetAnim(string name,bool loop)
   {
        if (skeleton.AnimationState.GetCurrent(0).Animation.Name != name)
        {              
           skeleton.AnimationState.SetAnimation(0, name, loop);                  
        }  
   }

   /// <summary>
   /// type 0 steps the tier up; any other value steps it down. _currentStar starts at oldstar, and
   /// _oldStar holds curstar as the tier to reach.
   /// </summary>
   public void SetAnimUp(int type,int curstar,int oldstar)
   {
        skeleton.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(AnimationComplete);
       _type = type;
       if(type == 0)
       {
           _currentStar = oldstar;
            _oldStar = curstar;
            checkAnimIdle();
            // The one-second delay lets the starting idle show before the first transition begins.
            Invoke("checkCurrentAndOldStar",1);
       }
       else
       {
            _currentStar = oldstar;
            _oldStar = curstar;  
            checkAnimIdle();
            Invoke("checkCurrentAndOldStar",1);  
       }
      
   }
   /// <summary>
   /// Tiers 0 to 6 map to "idle1" to "idle7"; any other value leaves the animation unchanged.
   /// </summary>
   void checkAnimIdle()
   {
       switch(_currentStar)
       {
           case 0:
            SetAnim("idle1",true);
            break;
            case 1:
            SetAnim("idle2",true);
            break;
            case 2:
            SetAnim("idle3",true);
            break;
            case 3:
            SetAnim("idle4",true);
            break;
            case 4:
            SetAnim("idle5",true);
            break;
            case 5:
            SetAnim("idle6",true);
            break;
            case 6:
            SetAnim("idle7",true);
            break;
       }
   }
   /// <summary>
   /// Up transitions exist for tiers 0 to 5. _currentStar advances by one after the transition is
   /// requested, and the new value is what checkCurrentAndOldStar compares next.
   /// </summary>
   void SetAnimStarUp()
   {
       switch(_currentStar)
       {
           case 0:
            SetAnim("up12",false);
            break;
            case 1:
            SetAnim("up23",false);
            break;
            case 2:
            SetAnim("up34",false);
            break;
            case 3:
            SetAnim("up45",false);
            break;
            case 4:
            SetAnim("up56",false);
            break;
            case 5:
            SetAnim("up67",false);
            break;
       }
       _currentStar ++;
   }
   /// <summary>
   /// Down transitions exist for tiers 1 to 6. _currentStar drops by one after the transition is
   /// requested.
   /// </summary>
   void SetAnimStarDown()
   {
       switch(_currentStar)
       {
           case 1:
            SetAnim("down21",false);
            break;
            case 2:
            SetAnim("down32",false);
            break;
            case 3:
            SetAnim("down43",false);
            break;
            case 4:
            SetAnim("down54",false);
            break;
            case 5:
            SetAnim("down65",false);
            break;
            case 6:
            SetAnim("down76",false);
            break;
       }
       _currentStar --;
   }
}
