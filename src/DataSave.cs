using UnityEngine;

namespace DataSave
{
    // The save, kept in PlayerPrefs; the defaults are a fresh save's.
    public static class DataSaveCenter
    {
        public static int AllSun
        {
            get { return PlayerPrefs.GetInt("AllSun", 0); }
            set { PlayerPrefs.SetInt("AllSun", value); }
        }
        public static int GunDamage => PlayerPrefs.GetInt("GunDamage", -20);
        public static int BulletCount => PlayerPrefs.GetInt("BulletCount", 3);
        public static int BulletThrough => PlayerPrefs.GetInt("BulletThrough", 0);
        public static int MeleeDamage => PlayerPrefs.GetInt("MeleeDamage", -30);
        public static int Rush_Id => PlayerPrefs.GetInt("Rush_Id", 2);
        public static int WeaponID => PlayerPrefs.GetInt("WeaponID", 1);
    }
}
