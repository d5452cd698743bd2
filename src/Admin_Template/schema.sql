create table if not exists Login (Id serial primary key, Name text, Gender text, Phone text, Uname text, Password text, Age int, type int not null);
create table if not exists Patient (PId serial primary key, PatientName text, Gender text, Age int, Weight int, Id int);
create table if not exists Disease (PId int primary key, DiseaseName text, Prescription text);
