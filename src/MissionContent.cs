using System.Collections.Generic;

/// <summary>
/// One mission row: its type, its time limit in seconds and the jobs it is made of.
/// </summary>
public class MissionContent : BaseContent
{
    public MissionType MissionType;
    public float MissionTime;
    public List<JobDetail> ListJobDetails = new List<JobDetail>();

    /// <summary>
    /// Columns 3 and 4 are the job types and the job ids, in pairs by position.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        MissionType = (MissionType)int.Parse(rowData[1]);
        MissionTime = ContentTools.FormatStringToFloat(rowData[2]);
        List<int> jobTypes = ContentTools.FormatStringToIntList(rowData[3]);
        List<int> jobIds = ContentTools.FormatStringToIntList(rowData[4]);
        ListJobDetails.Clear();
        for (int i = 0; i < jobTypes.Count; i++)
        {
            ListJobDetails.Add(new JobDetail { JobType = (JobType)jobTypes[i], JobId = jobIds[i] });
        }
    }
}

/// <summary>
/// A job of a mission: the job table (by type) and the row in it.
/// </summary>
public class JobDetail
{
    public JobType JobType;
    public int JobId;
}
