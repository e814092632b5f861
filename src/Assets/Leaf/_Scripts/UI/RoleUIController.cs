/*
 * Shows up to two character portraits, left and right, for a talk entry. Init must run first; it
 * loads role prefabs 1 to 7 from Resources. UpdateUI takes the given talk entry, or falls back to
 * the one for StageState.NowTalkID. For each side it plays an in or out animation when that side's
 * visibility changes. When the side's role ID changes, it creates a copy of that role's prefab
 * under the side's animator and destroys the old copy, then passes the role's state to the copy. A
 * role ID of 0 removes that side's portrait.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;
using System.Collections.Generic;

namespace Leaf.UI
{
    public class RoleUIController : MonoBehaviour
    {
        private const string ROLE_PATH = "Prefabs/Roles";
        public GameObject gobjRole;
        public Animator animatorLeftRole;
        public Animator animatorRightRole;
        private int leftID;
        private int rightID;
        private RoleStateImage roleLeftRole;
        private RoleStateImage roleRightRole;

        private bool leftRoleShowState;
        private bool rightRoleShowState;

        /// <summary>
        /// Keys run from 1 to 7. Any other role ID makes the lookup inside UpdateUI throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, RoleStateImage> dictRolesImage;

        public void Init()
        {
            dictRolesImage = new Dictionary<int, RoleStateImage>();
            for (int i = 1; i <= 7; i++)
            {
                // The "000" format pads the number to three digits, so i = 7 gives
                // "Prefabs/Roles/Role_007".
                string rolePath = string.Format("{0}/Role_{1:000}", ROLE_PATH, i);
                GameObject gobjRole = Resources.Load<GameObject>(rolePath);
                dictRolesImage.Add(i, gobjRole.GetComponent<RoleStateImage>());
            }
        }

        public void Close()
        {
            gobjRole.SetActive(false);
        }

        public void UpdateUI(TalkListData staticTalkData = null)
        {
            if (staticTalkData == null)
            {
                // The role layer is hidden when the current talk ID is zero or less, or when it
                // has no entry.
                if (!TalkListDataManager.Instance.ContainsKey(StageState.NowTalkID) || StageState.NowTalkID <= 0)
                {
                    Close();
                    return;
                }
                else
                {
                    staticTalkData = TalkListDataManager.Instance.Find(StageState.NowTalkID);
                }
            }

            gobjRole.SetActive(true);

            // The animation plays only when visibility changes. Both flags start false, so if the
            // first entry has a side hidden, no out animation plays for it.
            if (leftRoleShowState != staticTalkData.LeftIsShow)
            {
                leftRoleShowState = staticTalkData.LeftIsShow;
                // Rebind resets the animator so that the clip plays cleanly from frame 0.
                animatorLeftRole.Rebind();
                animatorLeftRole.Play(leftRoleShowState ? "RoleTalk_In" : "RoleTalk_Out", 0, 0);
            }

            if (rightRoleShowState != staticTalkData.RightIsShow)
            {
                rightRoleShowState = staticTalkData.RightIsShow;
                animatorRightRole.Rebind();
                animatorRightRole.Play(rightRoleShowState ? "RoleTalk_In" : "RoleTalk_Out", 0, 0);
            }

            if (staticTalkData.LeftRoleID != 0)
            {
                // If consecutive entries use the same ID, for example 3 and then 3, the existing
                // copy is kept and only its state is updated. The null test brings the portrait
                // back after a removal, because leftID is not cleared when the copy is destroyed.
                if (staticTalkData.LeftRoleID != leftID || roleLeftRole == null)
                {
                    leftID = staticTalkData.LeftRoleID;
                    CheckAndDestroyLeftRole();
                    roleLeftRole = Instantiate(dictRolesImage[staticTalkData.LeftRoleID]);
                    roleLeftRole.transform.SetParent(animatorLeftRole.transform, false);
                    roleLeftRole.name = "Role";
                }
                roleLeftRole.UpdateUI(staticTalkData.LeftState);
            }
            else
            {
                // Role ID 0 destroys the left copy but leaves leftID unchanged.
                CheckAndDestroyLeftRole();
            }

            if (staticTalkData.RightRoleID != 0)
            {
                // This follows the same rules as the left side: a new copy is made only when the
                // ID changes or no copy is left.
                if (staticTalkData.RightRoleID != rightID || roleRightRole == null)
                {
                    rightID = staticTalkData.RightRoleID;
                    CheckAndDestroyRightRole();
                    roleRightRole = Instantiate(dictRolesImage[staticTalkData.RightRoleID]);
                    roleRightRole.transform.SetParent(animatorRightRole.transform, false);
                    roleRightRole.name = "Role";
                }
                roleRightRole.UpdateUI(staticTalkData.RightState);
            }
            else
            {
                CheckAndDestroyRightRole();
            }
        }

        private void CheckAndDestroyLeftRole()
        {
            if (roleLeftRole != null)
            {
                Destroy(roleLeftRole.gameObject);
            }
        }

        private void CheckAndDestroyRightRole()
        {
            if (roleRightRole != null)
            {
                Destroy(roleRightRole.gameObject);
            }
        }
    } 
}
