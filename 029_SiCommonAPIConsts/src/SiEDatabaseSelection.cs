/*
 * Database choices numbered from 0, with eRBC_Ignore at 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDatabaseSelection
  {
    eRBC_Ignore,
    eRBC_LocalPatientDB,
    eRBC_SidexisDB,
    eRBC_EvvovikServer
  }
}
