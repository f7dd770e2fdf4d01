/*
 * Switches the hardware cursor among four cursor assets copied from AssetManager. Requests arrive
 * through OnPull (EnterCursor with a Cursors value, or ExitCursor to return to normal) or, while
 * Listen_BattleScene(true) is active, through GameSceneManager's ChangeCursor event. Both routes
 * end in SetCursor or ClearCursor. The assets are copied the first time a cursor is set, so
 * AssetManager must exist by then rather than at startup.
 */
using UnityEngine;

using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class CursorManager : Manager<CursorManager>
    {
        /// <summary>
        /// Once true, the copied references are kept, so later changes to AssetManager's cursor
        /// fields are not picked up.
        /// </summary>
        bool _isInit;

        Cursor_Asset Cursor_normal;
        Cursor_Asset Cursor_clickable;
        Cursor_Asset Cursor_nonclickable;
        Cursor_Asset Cursor_crosshair;

        public override bool OnPull(ManagerEvents managerEvent, params object[] arguments)
        {
            if (managerEvent == ManagerEvents.EnterCursor)
            {
                ChangeCursor(arguments);
            }
            else if (managerEvent == ManagerEvents.ExitCursor)
            {
                ClearCursor();
            }

            return true;
        }

        void InitCursors()
        {
            Cursor_normal = AssetManager.Instance.Cursor_normal;
            Cursor_clickable = AssetManager.Instance.Cursor_clickable;
            Cursor_nonclickable = AssetManager.Instance.Cursor_nonclickable;
            Cursor_crosshair = AssetManager.Instance.Cursor_crosshair;

            _isInit = true;
        }

        #region CONTROLLER

        public void Listen_BattleScene(bool status)
        {
            if (status)
            {
                GameSceneManager.Instance.Subscribe(ManagerEvents.ChangeCursor, ChangeCursor);
            }
            else
            {
                GameSceneManager.Instance.Unsubscribe(ManagerEvents.ChangeCursor, ChangeCursor);
            }
        }

        void ChangeCursor(params object[] args)
        {
            // Only args[0] is read, and it must be a boxed Cursors value or the cast throws.
            Cursors _cursors = (Cursors)args[0];
            SetCursor(_cursors);
        }

        #endregion

        #region MANAGING

        void SetCursor(Cursors cursor)
        {
            if (!_isInit) InitCursors();

            // Any value not listed falls back to the normal cursor, the same one ClearCursor sets.
            switch (cursor)
            {
                case Cursors.Normal:
                    Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
                    break;
                case Cursors.Clickable:
                    Cursor.SetCursor(Cursor_clickable.cursor, Cursor_clickable.hotSpot, Cursor_clickable.cursorMode);
                    break;
                case Cursors.Nonclickable:
                    Cursor.SetCursor(Cursor_nonclickable.cursor, Cursor_nonclickable.hotSpot, Cursor_nonclickable.cursorMode);
                    break;
                case Cursors.Crosshair:
                    Cursor.SetCursor(Cursor_crosshair.cursor, Cursor_crosshair.hotSpot, Cursor_crosshair.cursorMode);
                    break;

                default:
                    Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
                    break;
            }
        }

        void ClearCursor()
        {
            if (!_isInit) InitCursors();

            Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
        }

        public void CursorVisible(bool status)
        {
            // Changes only visibility; the current cursor image stays set.
            Cursor.visible = status;
        }
        #endregion
    }
}
