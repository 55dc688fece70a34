namespace Base
{
    /// <summary>
    /// Таблица датчиков и зон одного блока БУИ-125:
    /// типы датчиков, отмеченные зоны, датчики в зонах и общая для всех блоков таблица типов зон
    /// </summary>
    public class ChecksZoneAndSensor
    {
        private TypeSensorGM125[] m_CheckSensor;  // тип каждого датчика блока
        private int[] m_CheckZone;                // отметка зоны (1 - в зоне есть датчики блока)
        private int[,] m_SensorInZone;            // датчик в зоне [зона, датчик]
        private TypeZoneSecurityOrFireGM125[] m_TypeZone; // типы зон (один массив на все блоки)

        /// <summary>
        /// Создание таблицы блока
        /// </summary>
        /// <param name="aZoneSecurityOrFire">Общий массив типов зон</param>
        public ChecksZoneAndSensor(TypeZoneSecurityOrFireGM125[] aZoneSecurityOrFire)
        {
            m_CheckSensor = new TypeSensorGM125[(int)ConstProgram.CountSensorDevice125];
            m_CheckZone = new int[(int)ConstProgram.CountZone125];
            m_SensorInZone = new int[(int)ConstProgram.CountZone125, (int)ConstProgram.CountSensorDevice125];
            m_TypeZone = aZoneSecurityOrFire;
        }

        /// <summary>
        /// Установить тип датчика
        /// </summary>
        public void SetCheckSenser(int nSensor, TypeSensorGM125 Type)
        {
            m_CheckSensor[nSensor] = Type;
        }

        /// <summary>
        /// Получить тип датчика
        /// </summary>
        public TypeSensorGM125 GetCheckSensor(int nSensor)
        {
            return m_CheckSensor[nSensor];
        }

        /// <summary>
        /// Отметить зону
        /// </summary>
        /// <param name="nZone">Номер зоны</param>
        /// <param name="nValue">Отметка 0/1</param>
        /// <param name="bJoin">true - добавить к уже отмеченному (ответ прибора по каждому датчику), false - записать как есть (из файла)</param>
        public void SetCheckZone(int nZone, int nValue, bool bJoin)
        {
            if (bJoin)
            {
                m_CheckZone[nZone] |= nValue;
            }
            else
            {
                m_CheckZone[nZone] = nValue;
            }
        }

        /// <summary>
        /// Получить отметку зоны
        /// </summary>
        public int GetCheckZone(int nZone)
        {
            return m_CheckZone[nZone];
        }

        /// <summary>
        /// Установить датчик в зоне
        /// </summary>
        public void SetSensorInZone(int nZone, int nSensor, int nValue)
        {
            m_SensorInZone[nZone, nSensor] = nValue;
        }

        /// <summary>
        /// Получить датчик в зоне
        /// </summary>
        public int GetSensorInZone(int nZone, int nSensor)
        {
            return m_SensorInZone[nZone, nSensor];
        }

        /// <summary>
        /// Установить тип зоны (охранная/пожарная)
        /// </summary>
        public void SetTypeZone(int nZone, TypeZoneSecurityOrFireGM125 Type)
        {
            m_TypeZone[nZone] = Type;
        }

        /// <summary>
        /// Получить тип зоны
        /// </summary>
        public TypeZoneSecurityOrFireGM125 GetTypeZone(int nZone)
        {
            return m_TypeZone[nZone];
        }
    }
}
