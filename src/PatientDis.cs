/*
 * Plain data holder with public fields for a patient, a disease and a prescription.
 */
using System.Web;

public class PatientDis
{
    public int PId;
    public string PatientName;
    public int Id;
    public int Weight;
    public int Age;
    public string DiseaseName;
    public string Prescription;
    public string Gender;
}
