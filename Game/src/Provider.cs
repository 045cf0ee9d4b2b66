using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Структура для хранения объекта в виде связного списка.
/// </summary>
/// <typeparam name="T">Тип хранимого объекта.</typeparam>
[Serializable]
public class Provider<T>: IEnumerable, IEnumerable<T> {
    /// <summary>
    /// Указатель на следующий элемент.
    /// </summary>
    [SerializeField]
    private Provider<T> next = null;

    /// <summary>
    /// Хранимый объект.
    /// </summary>
    [SerializeField]
    private T item;

    /// <summary>
    /// Each node is also a list head, and a new node has no successor, so Count starts at 1.
    /// </summary>
    public Provider(T item) {
        this.item = item;
    }

    /// <summary>
    /// Non-generic enumeration uses the same struct enumerator, so both walk from this node to the
    /// tail.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    /// <summary>
    /// Получить ссылку на следующий объект.
    /// </summary>
    public Provider<T> GetNext() {
        return next;
    }

    /// <summary>
    /// Получить хранимый объект.
    /// </summary>
    public T GetItem() {
        return item;
    }

    /// <summary>
    /// Является ли данный объект последним.
    /// </summary>
    public bool IsLast {
        get {
            return next == null;
        }
    }

    /// <summary>
    /// Добавить новый объект в конец.
    /// </summary>
    public void AddNext(T newItem) {
        // Appends by recursing down to the tail, once per node, so cost grows with list length.
        if(IsLast) {
            next = new Provider<T>(newItem);
        } else {
            next.AddNext(newItem);
        }
    }

    /// <summary>
    /// Добавить диапазон новых объектов в конец.
    /// </summary>
    public void AddNextRange(T[] newItems) {
        // Recurses to the tail first. A null array throws NullReferenceException in foreach, and
        // an empty one adds nothing.
        if(IsLast) {
            foreach(T newItem in newItems) {
                AddNext(newItem);
            }
        } else {
            next.AddNextRange(newItems);
        }
    }

    /// <summary>
    /// Удалить конкретный объект из провайдера.
    /// </summary>
    /// <param name="item">Объект, который необходимо удалить.</param>
    /// <returns>Вернёт значение true, если объект удалён.</returns>
    public bool RemoveItem(T item) {
        // Only nodes after this one are compared, and only the first match is unlinked. The head
        // itself is never removed.
        if(IsLast) {
            return false;
        }
        if(EqualityComparer<T>.Default.Equals(next.item, item)) {
            // The item is cleared before unlinking, so the detached node no longer holds the
            // object.
            next.item = default(T);
            next = next.next;
            return true;
        }

        return next.RemoveItem(item);
    }

    /// <summary>
    /// Удалить последний объект из провайдера.
    /// </summary>
    /// <returns>Вернёт значение true, если объект удалён.</returns>
    public bool RemoveLast() {
        // Needs at least two nodes. A lone head returns false and stays in place.
        if(IsLast) {
            return false;
        }

        if(!next.IsLast) {
            return next.RemoveLast();
        }

        next.item = default(T);
        next = null;
        return true;
    }

    /// <summary>
    /// Удалить следующий объект.
    /// </summary>
    /// <returns>Вернёт значение true, если объект удалён.</returns>
    public bool RemoveNext() {
        if(IsLast) {
            return false;
        }

        next.item = default(T);
        next = next.next;
        return true;
    }

    /// <summary>
    /// Удалить все следующие объекты.
    /// </summary>
    public void RemoveAllNext() {
        // Clears from the tail backwards, so every detached node drops its item.
        if(!IsLast) {
            next.RemoveAllNext();
            next.item = default(T);
        }
        next = null;
    }

    /// <summary>
    /// Размер провайдера (количество объектов в нём).
    /// </summary>
    public int Count {
        get {
            return 1 + (IsLast ? 0 : next.Count);
        }
    }

    /// <summary>
    /// Выполняет заданную функцию для каждого объекта провайдера.
    /// </summary>
    public void DoForAll(Action<T> action) {
        // Runs on the tail first and the head last, the reverse of enumeration order. Example: for
        // A→B→C the action gets C, B, A.
        if(!IsLast) {
            next.DoForAll(action);
        }
        action(item);
    }

    /// <summary>
    /// Проверка на вхождение элемента в провайдер.
    /// </summary>
    public bool Contains(T item) {
        return EqualityComparer<T>.Default.Equals(this.item, item) || (IsLast ? false : next.Contains(item));
    }

    /// <summary>
    /// Получить объект по индексу.
    /// </summary>
    public T this[int i] {
        // A negative index never matches 0, so it walks to the tail and then throws
        // ArgumentOutOfRangeException.
        get {
            if(i == 0) {
                return item;
            }
            if(IsLast) {
                throw new ArgumentOutOfRangeException();
            }
            return next[i - 1];
        }
    }

    /// <summary>
    /// Получить массив типа [ T ] из провайдера.
    /// </summary>
    public T[] ToArray() {
        // Each element is read through the indexer, which walks again from this node.
        int count = Count;
        T[] output = new T[count];
        for(int i = 0; i < count; i++) {
            output[i] = this[i];
        }
        return output;
    }

    /// <summary>
    /// Описание перечислителя.
    /// </summary>
    [Serializable]
    internal struct Enumerator: IEnumerator, IDisposable, IEnumerator<T> {
        /// <summary>
        /// Текущий объект.
        /// </summary>
        private T current;

        /// <summary>
        /// Текущий провайдер.
        /// </summary>
        private Provider<T> provider;

        internal Enumerator(Provider<T> provider) {
            this.current = default(T);
            this.provider = provider;
        }

        object IEnumerator.Current {
            get {
                return current;
            }
        }

        public T Current {
            get {
                return current;
            }
        }

        public void Dispose() {
            provider = null;
        }

        /// <summary>
        /// Yields the current node's item and then advances. Once past the tail, provider is null
        /// and later calls return false.
        /// </summary>
        public bool MoveNext() {
            if(provider == null) {
                current = default(T);
                return false;
            }

            current = provider.item;
            provider = provider.next;
            return true;
        }

        /// <summary>
        /// Restarting requires a new GetEnumerator call.
        /// </summary>
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator() {
        return new Enumerator(this);
    }
}
