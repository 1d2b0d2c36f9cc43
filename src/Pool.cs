using UnityEngine;

/// <summary>
/// Fixed-size pool that never grows past the count given to CreatePool.
/// </summary>
public class Pool : MonoBehaviour
{
    GameObject[] ObjectPool;
    GameObject ObjectToPool;

    public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
    {

        // Чтобы объявить массив нужно знать, сколько объектов туда нужно будет положить
        ObjectPool = new GameObject[numberOfObjects];

        // Чтобы вызвать копирование и сохранение в массив, нужно знать что мы копируем,
        // Создадим GameObject prefab, который мы и будем копировать
        this.ObjectToPool = ObjectToPool;

        // Это цикл, который нужен, чтобы создать новые объекты и положить их в массив для хранения
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            // То, что мы будем копировать
            ObjectPool[i] = Instantiate(ObjectToPool);
            // Будем его сразу же выключать, чтобы он нам не мешал
            ObjectPool[i].SetActive(false);
        }
    }

    /* Теперь когда пул создан и содержит в себе префаб объекта,
       нужно сделать метод для того, чтобы его достать в любой момент,
       когда понадобится его включить где-то на игровой сцене. */

    public GameObject GetObject()
    {
        // Returns the first inactive object after activating it. A destroyed slot is refilled
        // inactive but is not returned in the same pass. Null means every object is active.
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            if (ObjectPool[i] != null)
            {
                if (!ObjectPool[i].activeSelf)
                {
                    ObjectPool[i].SetActive(true);
                    return ObjectPool[i];
                }
            }
            else
            {
                ObjectPool[i] = Instantiate(ObjectToPool);
                ObjectPool[i].SetActive(false);

            }
        }
        return null;

    }

}
