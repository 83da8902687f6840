/*
 * Generic 2D grid stored in one flat array, row by row, with the cell index given by x + width *
 * y. World positions map to cells through origionPosition and cellSize, using floor so that points
 * left of or below the origin give negative cells. SetContent and TriggerGridObjectChanged notify
 * the listeners with the affected cell.
 */
using System;
using UnityEngine;

public class GridMap<T>
{
    public class OnGridContentChangedEventArgs : EventArgs
    {
        public int x;
        public int y;
    }

    public int width { get; private set; }
    public int height { get; private set; }
    public float cellSize { get; private set; }
    public Vector3 origionPosition { get; private set; }
    /// <summary>
    /// Half a cell in x and y, set only by the constructor.
    /// </summary>
    public Vector3 cellSizeCenterOffset { get; private set; }

    /// <summary>
    /// With width 4, cell (1, 2) is stored at 1 + 4 * 2 = 9.
    /// </summary>
    public T[] gridArray;

    Action<OnGridContentChangedEventArgs> OnGridContentChangedAction;
    /// <summary>
    /// Leaves gridArray null and sizes at zero.
    /// </summary>
    public GridMap() { }
    /// <summary>
    /// The callback runs once per cell, with x as the outer loop, and receives the grid so it can
    /// build cells that refer back to it.
    /// </summary>
    public GridMap(int width, int height, float cellSize, Vector3 origionPosition, Func<GridMap<T>, Vector2Int, T> callback)
    {
        this.width = width;
        this.height = height;
        this.cellSize = cellSize;
        cellSizeCenterOffset = new Vector3(cellSize, cellSize) * 0.5f;
        this.origionPosition = origionPosition;
        gridArray = new T[width * height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                SetArray(x, y, callback(this, new Vector2Int(x, y)));
            }
       }
    }

    /// <summary>
    /// No bounds check: with width 4, x = 5 at y = 0 writes index 5, which is cell (1, 1).
    /// </summary>
    public void SetArray(int x, int y,T value)
    {
        gridArray[x + width * y] = value;
    }

    public T GetArray(int x, int y)
    {
        return gridArray[x + width * y];
    }

    public int GetIndex(int x,int y)
    {
        return x + width * y;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public void AddListener(Action<OnGridContentChangedEventArgs> action)
    {
        OnGridContentChangedAction += action;
    }
    public void RemoveListener(Action<OnGridContentChangedEventArgs> action)
    {
        OnGridContentChangedAction -= action;
    }
    public void ClearListener()
    {
        OnGridContentChangedAction = null;
    }

    /// <summary>
    /// Moves the origin by whole cells, so (1, 0) with cellSize 2 adds 2 to x.
    /// </summary>
    public void SetGridWorldPosition(int x, int y)
    {
        origionPosition += new Vector3(x, y) * cellSize;
    }
    public void SetGridWorldPosition(Vector3 worldPosition)
    {
        origionPosition = worldPosition;
    }

    /// <summary>
    /// Changes only the world mapping; the array and cellSizeCenterOffset are left as they are.
    /// </summary>
    public void SetGridCellSize(float cellSize)
    {
        this.cellSize = cellSize;
    }

    /// <summary>
    /// Returns the cell's lower-left corner; add cellSizeCenterOffset to get its centre.
    /// </summary>
    public Vector3 GetWorldPosition(int x,int y)
    {
        return new Vector3(x, y) * cellSize + origionPosition;
    }

    public float GetWorldY(int y)
    {
        return y * cellSize + origionPosition.y;
    }

    /// <summary>
    /// With origin y 1 and cellSize 2, world y 0 gives floor(-0.5) = -1.
    /// </summary>
    public int GetY(float worldPositiony)
    {
        return Mathf.FloorToInt((worldPositiony - origionPosition.y) / (cellSize));
    }

    /// <summary>
    /// With origin (0, 0) and cellSize 2, world (3, 5) gives cell (1, 2).
    /// </summary>
    public void GetXY(Vector3 worldPosition,out int x, out int y)
    {
        x = Mathf.FloorToInt((worldPosition - origionPosition).x / cellSize );
        y = Mathf.FloorToInt((worldPosition - origionPosition).y / cellSize );
    }

    /// <summary>
    /// Out-of-range cells are ignored without raising the event.
    /// </summary>
    public void SetContent(int x, int y, T value)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            SetArray(x,y,value);
            OnGridContentChangedAction?.Invoke(new OnGridContentChangedEventArgs { x = x,y = y});
        }
    }
    /// <summary>
    /// Not bounds-checked; it is meant for signalling changes made to a cell's contents in place.
    /// </summary>
    public void TriggerGridObjectChanged(int x, int y)
    {
        if (OnGridContentChangedAction != null) OnGridContentChangedAction(new OnGridContentChangedEventArgs { x = x, y = y });
    }
    public void SetContent(Vector3 worldPosition, T value)
    {
        GetXY(worldPosition,out int x,out int y);
        SetContent(x, y, value);
    }

    /// <summary>
    /// Out-of-range cells return default(T).
    /// </summary>
    public T GetContent(int x, int y)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            return GetArray(x,y);
        }
        else
        {
            return default;
        }
    }
    public T GetContent(Vector3 worldPosition)
    {
        GetXY(worldPosition, out int x, out int y);
        return GetContent(x, y);
    }
    /// <summary>
    /// Visits rows with y as the outer loop, unlike the constructor, which has x outer.
    /// </summary>
    public void TraversalGrid(Action callback)
    {
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                callback();
            }
        }
    }
    public void TraversalGridContent(Action<T> callback)
    {
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                callback(GetArray(i, j));
            }
        }
    }
    public void TraversalGridContent(Action<int, int, T> callback)
    {
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                callback(i, j, GetArray(i, j));
            }
        }
    }
}
