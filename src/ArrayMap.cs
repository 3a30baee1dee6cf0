/*
 * Stores a fixed-size 2D or 3D grid of values in one flat array, with the constructor choosing the
 * dimensions. GetItemIndex checks coordinates against those dimensions and turns them into a flat
 * index. The coordinate indexers go through that index into the flat indexer, and enumeration and
 * ToArray expose the same flat order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ArrayMap<T> : IEnumerable<T>
{
    private T[] _items;
    /// <summary>
    /// _depth stays 0 in a map built as 2D, so the three-coordinate check rejects every z and 3D
    /// access on such a map always throws.
    /// </summary>
    private int _width, _height, _depth;

    public ArrayMap()
    {
    }

    public ArrayMap(int width, int height)
    {
        _width = width;
        _height = height;

        _items = new T[_width * _height];
    }

    public ArrayMap(int width, int height, int depth)
    {
        _width = width;
        _height = height;
        _depth = depth;

        _items = new T[_width * _height * _depth];
    }

    public int GetItemIndex(int x, int y)
    {
        if (x < 0 || x >= _width) throw new IndexOutOfRangeException("X is out of range");
        if (y < 0 || y >= _height) throw new IndexOutOfRangeException("Y is out of range");

        // Row-major, x varies fastest: width 4, height 3, (x=2, y=1) gives 1*4+2 = 6.
        return y * _width + x;
    }

    public int GetItemIndex(int x, int y, int z)
    {
        if (x < 0 || x >= _width) throw new IndexOutOfRangeException("X is out of range");
        if (y < 0 || y >= _height) throw new IndexOutOfRangeException("Y is out of range");
        if (z < 0 || z >= _depth) throw new IndexOutOfRangeException("Z is out of range");

        // Unlike the 2D layout, x varies slowest and z fastest here: width 2, height 3, depth 4,
        // (1, 2, 3) gives 12+8+3 = 23, the last of 24 slots.
        return x * _height * _depth + y * _depth + z;
    }

    public int Count()
    {
        return _items.Length;
    }

    public int Length
    {
        get
        {
            return _items.Length;
        }
    }

    public int GetWidth()
    {
        return _width;
    }

    public int GetHeight()
    {
        return _height;
    }

    public int GetDepth()
    {
        return _depth;
    }

    public T this[int x, int y]
    {
        get
        {
            return this[GetItemIndex(x, y)];
        }
        set
        {
            this[GetItemIndex(x, y)] = value;
        }
    }

    public T this[int x, int y, int z]
    {
        get
        {
            return this[GetItemIndex(x, y, z)];
        }
        set
        {
            this[GetItemIndex(x, y, z)] = value;
        }
    }

    /// <summary>
    /// The only range check here is the array's own, which throws IndexOutOfRangeException for a
    /// negative index or one at or past Length.
    /// </summary>
    public T this[int index]
    {
        get
        {
            return _items[index];
        }
        set
        {
            _items[index] = value;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        foreach (T item in _items)
            yield return item;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Returns the backing array itself, not a copy, so writes to it change the map.
    /// </summary>
    public T[] ToArray()
    {
        return _items;
    }
}
