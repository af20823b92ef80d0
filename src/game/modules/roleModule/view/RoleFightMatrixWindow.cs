/*
 * Lets the player arrange up to six fighters on a two-column grid and records the fight index each
 * one uses. show does one of two things. It either fills the grid read-only from another player's
 * matrix in PalaistraModel, or it binds to RoleModel's PetMatrix data, requests it and fills the
 * cells when the reply arrives. Clicking a cell opens RoleSelectedGhostWindow with
 * clickItemCallback, which places the chosen ghost, and dragging a cell swaps it with another
 * slot. On hide the filled cells are read back into a matrix list and sent to the model. Slot
 * numbers are 1-based throughout, while posList and itemList are indexed from 0.
 */
using System.Collections.Generic;
using UnityEngine;
using teltabex.mvc;
using teltabex.commands;
using teltabex.assistants.ui;
using game.modules.roleModule.command;
using game.modules.roleModule.model;
using game.service.data;
using teltabex.vo;
using game.modules.palaistra.model;
using game.modules.roleModule.model.vo;
using game.modules.roleModule.view.comp;

namespace game.modules.roleModule.view
{
    public class RoleFightMatrixWindow : WWindow
    {
        /// <summary>
        /// Screen anchor for each slot, stored at index slot - 1. Slots 1–3 are the right column (x
        /// = 128) from top to bottom, and slots 4–6 the left column (x = -128). It is only filled
        /// in the own-matrix branch of show.
        /// </summary>
        private Vector3[] posList = null;
        /// <summary>
        /// Cells ordered by slot, so itemList[p - 1] holds the cell whose MatrixPosition is p;
        /// onEndDrag swaps entries to keep this true.
        /// </summary>
        public RoleFightMatrixItemCell[] itemList;
        private RoleModel roleModel;
        /// <summary>
        /// 1-based slot of the cell last clicked; clickItemCallback writes the selected ghost into
        /// itemList[m_currentClickIndex - 1].
        /// </summary>
        private int m_currentClickIndex;
        private int m_currentFightIndex;
        /// <summary>
        /// Fight index proposed to the selection window when a cell without one is clicked; -1
        /// means none has been chosen yet.
        /// </summary>
        private int m_lastFightIndex = -1;
        /// <summary>
        /// Highest number of filled cells; it stays 1 unless show raises it from the role level.
        /// </summary>
        private int m_maxNum = 1;
        /// <summary>
        /// True while another player's matrix is shown; hide then skips unbinding and saving.
        /// </summary>
        private bool m_other;
		
		public RoleFightMatrixWindow():base(){}

        protected override void Start() 
        {
            base.Start();
        }

        public override void show(object param = null) {
            base.show(param);
            // A true param selects the read-only view of another player; a non-null param that is
            // not a bool makes the cast throw.
            if (param != null && (bool)param)
            {
                m_other = true;
                getChildByName("Label").visible = false;
                getChildByName("txtFightCount").visible = false;
                PalaistraModel palaistraModel = mvcCharge.fetchModel<PalaistraModel>();
                List<StructMatrix> listMatrix = palaistraModel.currentRoleMatrix;
                foreach (StructMatrix matrix in listMatrix)
                {
                    // RoleId 0 marks an empty slot, so that cell is left blank.
                    if (matrix.RoleId == 0) continue;
 
                    foreach (var item in palaistraModel.currentRoles)
                    {
                        if(item == null) continue;
                        if (matrix.RoleId == item.RoleId)
                        {
                            // MatrixPosition is 1-based; the first role with a matching RoleId
                            // fills that slot and the search stops.
                            itemList[matrix.MatrixPosition - 1].setData(item);
                            break;
                        }
                    }
                }
                foreach (RoleFightMatrixItemCell item in itemList)
                {
                    item.setOtherView();
                }
                _refreshFightText();
            }
            else
            {
                // Positions are in the window's local pixels and must line up with the bands
                // tested in getIndexByPosition.
                posList = new Vector3[6];
                posList[0] = new Vector3(128, 290, 0);
                posList[1] = new Vector3(128, 35, 0);
                posList[2] = new Vector3(128, -220, 0);
                posList[3] = new Vector3(-128, 290, 0);
                posList[4] = new Vector3(-128, 35, 0);
                posList[5] = new Vector3(-128, -220, 0);

                roleModel = mvcCharge.fetchModel<RoleModel>();
                // The binding is made before the request so that the reply filling PetMatrix
                // reaches _onNewMatrix.
                roleModel.addDataBinding(_onNewMatrix, "PetMatrix");
                roleModel.requestGhostMatrix();
                // Level 35 and up allows 4 fighters, 15 to 34 allows 3, and 1 to 14 allows 2; a
                // level below 1 keeps the initial 1.
                if(roleModel.roleInfo.Level > 34)
                    m_maxNum = 4;
                else if (roleModel.roleInfo.Level > 14)
                    m_maxNum = 3;
                else if(roleModel.roleInfo.Level >= 1)
                    m_maxNum = 2;
            }
        }

        public override void hide()
        {
            if (m_other)
            {
                base.hide();
                return;
            }
            // The matrix is built from the cells rather than from the model, so drags and picks
            // made since show are included; an empty grid sends nothing.
            roleModel.removeDataBinding(_onNewMatrix, "PetMatrix");
            List<StructMatrix> listMatrix = getAllMatrix();
            if (listMatrix.Count > 0)
            {
                roleModel.requestSetGhostMatrix(listMatrix);
            }
            base.hide();
        }

        private void _onNewMatrix(object objData) {
            // Fills cells from the model's matrix using allRolesInfo; cells for slots absent from
            // MatrixInfo keep their current content.
            List<StructMatrix> listMatrix = roleModel.PetMatrix.MatrixInfo;
            foreach (StructMatrix matrix in listMatrix)
            {
                if (matrix.RoleId == 0) continue;
                foreach (var item in roleModel.allRolesInfo)
                {
                    if (item == null) continue;
                    if (matrix.RoleId == item.RoleId)
                    {
                        itemList[matrix.MatrixPosition - 1].setData(item);
                        break;
                    }
                }
            }
            _refreshFightText();
        }

        public void onClickItem(int matrixIndex, int fightIndex = 0)
        {
            // A fightIndex of 0 means the cell has no fight index yet, so a free one is proposed.
            if (fightIndex == 0)
            {
                m_currentFightIndex = 0;
                List<int> unoccupied = roleModel.getUnoccupiedFightIndex();
                if (unoccupied.Count > 0)
                {
                    // Example: with unoccupied [2, 3, 5] and cells using 2 and 3, the first call
                    // takes 2, and a later call takes 5, the first index no filled cell uses. Find
                    // returns 0 when every unoccupied index is in use, and an empty list leaves
                    // the previous value.
                    if (m_lastFightIndex == -1)
                    {
                        m_lastFightIndex = unoccupied[0];
                    }
                    else
                    {
                        m_lastFightIndex = unoccupied.Find(i => !getAllMatrix().Exists(m => m.FightIndex == i));
                    }
                }
                RoleSelectedGhostDataVO dataVO = new RoleSelectedGhostDataVO();
                dataVO.index = m_lastFightIndex;
                // The current cells go along so the selection window receives the ghosts that are
                // already placed.
                dataVO.exceptList = getAllMatrix();
                dataVO.callBack = clickItemCallback;
                m_currentClickIndex = matrixIndex;
                sendCommand<OpenWindowCommand>(new WindowVO("RoleSelectedGhostWindow", dataVO));
            }
            else
            {
                // A cell that already fights keeps its fight index; only the ghost filling it
                // changes.
                m_currentFightIndex = fightIndex;
                RoleSelectedGhostDataVO dataVO = new RoleSelectedGhostDataVO();
                dataVO.index = fightIndex;
                dataVO.exceptList = getAllMatrix();
                dataVO.callBack = clickItemCallback;
                m_currentClickIndex = matrixIndex;
                sendCommand<OpenWindowCommand>(new WindowVO("RoleSelectedGhostWindow", dataVO));
            }
        }

        private bool clickItemCallback(int petID, int fightIndex)
        {
            // Returning false leaves RoleSelectedGhostWindow open, and true lets it close.
            StructPetFightFlg spf = roleModel.allGhostsOnPetID[petID];

            List<fightObject> fo = getAllMatrixTemletId();
            int ghostID = spf.PetTemletId;
            bool hasSame = false;
            // A pick is blocked when another filled cell with a different fight index holds the
            // same template. A cell with the same fight index is the one being replaced, so it
            // does not count.
            foreach (var item in fo)
            {
                if (fightIndex != item.fightIndex && item.templateID == ghostID)
                {
                    hasSame = true;
                    break;
                }
            }
            if(hasSame)
            {
                PopUpTextManager.getInstance().add("[FF0000]已经有相同类型的元神出战了[-]");
                return false;
            }
            spf.FightIndex = fightIndex;
            itemList[m_currentClickIndex - 1].setData(spf);


            // Appends the placement to the model's matrix list; hide later sends the state read
            // from the cells.
            StructMatrix desMatrix = new StructMatrix();
            desMatrix.MatrixPosition = m_currentClickIndex;
            desMatrix.RoleId = petID;
            desMatrix.FightIndex = fightIndex;
            roleModel.PetMatrix.MatrixInfo.Add(desMatrix);

            _refreshFightText();
            return true;
        }

        /// <summary>
        /// Drop handler; the cell's x and y decide the target slot.
        /// </summary>
        internal void onEndDrag(RoleFightMatrixItemCell item)
        {
            int index = getIndexByPosition(item.x, item.y);
            // Example: a cell in slot 2 dropped at (-100, 200) lands in slot 4. It moves to
            // posList[3], the cell from slot 4 moves to posList[1], and the two itemList entries
            // swap along with their MatrixPosition values. The old slot is read before
            // item.MatrixPosition is overwritten, so this order must stay.
            if (index != item.MatrixPosition && index != -1)
            {
                item.toTargetPosition(posList[index - 1]);
                RoleFightMatrixItemCell tempItem = itemList[index - 1];
                tempItem.toTargetPosition(posList[item.MatrixPosition - 1]);
                tempItem.MatrixPosition = item.MatrixPosition;
                itemList[index - 1] = item;
                itemList[item.MatrixPosition - 1] = tempItem;
                item.MatrixPosition = index;
            }
            else
            {
                // A cell dropped outside the grid or on its own slot snaps back.
                item.toTargetPosition(posList[item.MatrixPosition - 1]);
            }
        }

        private void _refreshFightText()
        {
            getChildComponentByName<UILabel>("txtFightCount").text = "上阵人数：" + getAllMatrix().Count + "/" + m_maxNum;
            // Once the count reaches m_maxNum, disableClick is called on every cell.
            if (getAllMatrix().Count == m_maxNum)
            {
                foreach (RoleFightMatrixItemCell item in itemList)
                {
                    item.disableClick();
                }
            }
        }

        /// <summary>
        /// Rebuilt on each call from the non-empty cells in itemList order, so the list comes out
        /// ordered by slot.
        /// </summary>
        private List<StructMatrix> getAllMatrix()
        {
            List<StructMatrix> sortMatrix = new List<StructMatrix>();
            foreach (RoleFightMatrixItemCell item in itemList)
            {
                if (!item.isEmpty)
                {
                    StructMatrix tempMatrix = new StructMatrix();
                    tempMatrix.RoleId = item.roleID;
                    tempMatrix.MatrixPosition = item.MatrixPosition;
                    tempMatrix.FightIndex = item.FightIndex;
                    sortMatrix.Add(tempMatrix);
                }
            }
            return sortMatrix;
        }

        /// <summary>
        /// Same walk as getAllMatrix, but it keeps each cell's fight index and template id for the
        /// duplicate check in clickItemCallback.
        /// </summary>
        private List<fightObject> getAllMatrixTemletId()
        {
            List<fightObject> fo = new List<fightObject>();
            foreach (RoleFightMatrixItemCell item in itemList)
            {
                if (!item.isEmpty)
                {
                    fightObject f;
                    f = new fightObject();
                    f.fightIndex = item.FightIndex;
                    f.templateID = item.templateID;
                    fo.Add(f);
                }
            }
            return fo;
        }

        /// <summary>
        /// Maps a local point to a slot. x in (-266, 0) gives the left column 4–6, x in (-1, 266)
        /// the right column 1–3, and the y bands (126, 383), (-127, 127) and (-383, -126) pick the
        /// row from top to bottom. Example: (100, -200) gives 3, and anything outside the bands
        /// gives -1. Overlapping edges, such as x between -1 and 0 or y between 126 and 127, go to
        /// the first matching test.
        /// </summary>
        public int getIndexByPosition(float x,float y)
        {
            if (x > -266 && x < 0)
            {
                if (y < 383 && y > 126)
                    return 4;
                if (y < 127 && y > -127)
                    return 5;
                if (y < -126 && y > -383)
                    return 6;
            }
            else if (x > -1 && x < 266)
            {
                if (y < 383 && y > 126)
                    return 1;
                if (y < 127 && y > -127)
                    return 2;
                if (y < -126 && y > -383)
                    return 3;
            }
            return -1;
        }
    }
}
