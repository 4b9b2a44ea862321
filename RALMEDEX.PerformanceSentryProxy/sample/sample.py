#!/usr/bin/env python3
"""Sample input for the proxy service, with the times of the run.

  sample.py data INSTALL_DIR DATA_DIR
      writes DATA_DIR/SAMPLE.SMF and its .INDEX (Process and Memory at three times in the last
      30 minutes; the layout is written down in SMFFileParser.cs), the Current, Previous and
      Archive folders, and INSTALL_DIR/Sample.DCSX (DataPath = DATA_DIR, one alert), which it
      makes the active set the way the PerformanceSentry stand-in keeps it (ActiveDCS.txt).
  sample.py alert
      writes one line "GMT offset,alert record" to the service's pipe.
"""
import datetime, os, socket, sys, time

HOST = socket.gethostname().upper()
PIPE = '/tmp/CoreFxPipe_RALMEDEXCollectionServiceProxyPipe'
OFFSET = -time.localtime().tm_gmtoff // 3600          # local time = GMT time - OFFSET hours
PROCESS = ['% Processor Time', '% User Time', 'ID Process', 'Working Set']
MEMORY = ['Available Bytes', 'Committed Bytes', 'Pages/sec']
# minutes ago -> Process rows (instance, values) and the Memory values
SAMPLES = [
    (20, [('svchost', '5.5', '3.25', '812', '10485760'), ('DmPerfss', '0.05', '', '1404', '2097152'),
          ('explorer', '3', '2', '2260', '41943040')], ('1073741824', '2147483648', '12.5')),
    (10, [('svchost', '0', '0', '812', '10485760'), ('DmPerfss', '2.5', '1.5', '1404', '2097152'),
          ('explorer', '1', '0.5', '2260', '41943040')], ('1040187392', '2155872256', '3')),
    (2, [('svchost', '12.25', '8', '812', '11534336'), ('DmPerfss', '0.1', '0.1', '1404', '2097152'),
         ('explorer', '0.5', '0.25', '2260', '41943040')], ('1006632960', '2164260864', '0.5')),
]


def gmt_fields(local):
    t = local + datetime.timedelta(hours=OFFSET)
    return [str(t.year), str(t.month), str(t.day), str(t.hour), str(t.minute), str(t.second), str(t.microsecond // 1000)]


def data(install_dir, data_dir):
    now = datetime.datetime.now().replace(microsecond=0)
    for sub in ('', 'Current', 'Previous', 'Archive'):
        os.makedirs(os.path.join(data_dir, sub), exist_ok=True)
    start = gmt_fields(now - datetime.timedelta(minutes=30))
    records = [[HOST, '0', '1'] + start + [str(OFFSET)],
               [HOST, '0', '5'] + start + ['', 'Process', '230', '16', str(len(PROCESS))] + PROCESS,
               [HOST, '0', '5'] + start + ['', 'Memory', '4', '16', str(len(MEMORY))] + MEMORY,
               [HOST, '0', '6'] + start]
    smf = ''.join(','.join(r) + '\r\n' for r in records).encode('ascii')
    index = ''
    for minutes, processes, memory in SAMPLES:
        when = gmt_fields(now - datetime.timedelta(minutes=minutes))
        first = len(smf)
        rows = [[HOST, '0', 'Process'] + when + list(p) for p in processes]
        rows.append([HOST, '0', 'Memory'] + when + [''] + list(memory))
        smf += ''.join(','.join(r) + '\r\n' for r in rows).encode('ascii')
        index += ','.join(when[:6] + ['0', '0', str(first), str(len(smf) - 2), '0']) + '\r\n'
    with open(os.path.join(data_dir, 'SAMPLE.SMF'), 'wb') as f:
        f.write(smf)
    with open(os.path.join(data_dir, 'SAMPLE.SMF.INDEX'), 'wb') as f:
        f.write(index.encode('ascii'))
    dcsx = os.path.join(install_dir, 'Sample.DCSX')
    with open(dcsx, 'w') as f:
        f.write(DCSX.replace('DATA_DIR', os.path.abspath(data_dir)))
    with open(os.path.join(install_dir, 'ActiveDCS.txt'), 'w') as f:
        f.write(os.path.abspath(dcsx))


def alert():
    now = datetime.datetime.now()
    record = [HOST, '0', 'RALMEDEX.AlertEvent'] + gmt_fields(now) + [''] * 6 + \
        ['CPU Busy', 'svchost', '200', 'Process svchost over 90 percent', '', '95.5']
    client = socket.socket(socket.AF_UNIX, socket.SOCK_STREAM)
    client.connect(PIPE)
    client.sendall((str(OFFSET) + ',' + ','.join(record) + '\n').encode('ascii'))
    client.close()


DCSX = '''<?xml version="1.0" encoding="utf-8"?>
<DataCollectionSet xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance">
  <DataCollectionSetName>Sample</DataCollectionSetName>
  <DataPath>DATA_DIR</DataPath>
  <Objects>
    <PerformanceObject><Name>Process</Name><Counters>
      <PerformanceCounter><Name>% Processor Time</Name></PerformanceCounter>
      <PerformanceCounter><Name>% User Time</Name></PerformanceCounter>
      <PerformanceCounter><Name>ID Process</Name></PerformanceCounter>
      <PerformanceCounter><Name>Working Set</Name></PerformanceCounter>
    </Counters></PerformanceObject>
    <PerformanceObject><Name>Memory</Name><Counters>
      <PerformanceCounter><Name>Available Bytes</Name></PerformanceCounter>
      <PerformanceCounter><Name>Committed Bytes</Name></PerformanceCounter>
      <PerformanceCounter><Name>Pages/sec</Name></PerformanceCounter>
    </Counters></PerformanceObject>
  </Objects>
  <Alerts>
    <Alert>
      <Enabled>true</Enabled>
      <Name>CPU Busy</Name>
      <TemplateName>Process Busy Alert</TemplateName>
      <Parameters><Parameter><Id>1</Id><Value>90</Value></Parameter></Parameters>
      <Severity>2</Severity>
    </Alert>
  </Alerts>
  <AlertTemplates>
    <AlertTemplate>
      <Name>Process Busy Alert</Name>
      <Definition>("Process":"% Processor Time" &gt; %1) OUT("Process")</Definition>
    </AlertTemplate>
  </AlertTemplates>
</DataCollectionSet>
'''

if __name__ == '__main__':
    if len(sys.argv) == 4 and sys.argv[1] == 'data':
        data(sys.argv[2], sys.argv[3])
    elif len(sys.argv) == 2 and sys.argv[1] == 'alert':
        alert()
    else:
        sys.exit(__doc__)
